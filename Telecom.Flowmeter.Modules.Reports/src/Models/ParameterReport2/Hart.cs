/*
 * HART setting plus short tag, long tag and message, all held as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class Hart
{
	public string HART { get; set; }

	public string HARTShortTAG { get; set; }

	public string HARTLongTAG { get; set; }

	public string HARTMessage { get; set; }
}
