/*
 * Digital output update rate, configuration, signal status and switching status, all held as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class DigitalOutput
{
	public string DOUpdateRate { get; set; }

	public string ConfigDO { get; set; }

	public string StatusOfSignal { get; set; }

	public string StatusOfSwitching { get; set; }
}
