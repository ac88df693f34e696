/*
 * The four HART variable values, PV, SV, TV and QV, held as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class Hart1
{
	public string HARTPVValue { get; set; }

	public string HARTSVValue { get; set; }

	public string HARTTVValue { get; set; }

	public string HARTQVValue { get; set; }
}
