/*
 * Analog output error, damping and the values mapped to 4 mA and 20 mA, as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class AnalogOutput
{
	public string AOError { get; set; }

	public string AODamping { get; set; }

	public string AOValueAt4mA { get; set; }

	public string AOValueAt20mA { get; set; }
}
