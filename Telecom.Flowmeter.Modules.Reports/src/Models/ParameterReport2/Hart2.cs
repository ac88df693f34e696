/*
 * HART polling address, descriptor, date and assembly number, all kept as text for display.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class Hart2
{
	public string HARTPollingAddr { get; set; }

	public string HARTDescriptor { get; set; }

	public string HARTDate { get; set; }

	public string HARTAssemblyNumber { get; set; }
}
