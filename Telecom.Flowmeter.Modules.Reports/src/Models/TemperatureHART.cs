/*
 * The temperature input's HART address, serial, source, and adjustment offset and gain, all held
 * as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class TemperatureHART
{
	public string TemperatureHARTAddr { get; set; }

	public string TemperatureELGASSerial { get; set; }

	public string TemperatureSource { get; set; }

	public string TemperatureAdjustOffset { get; set; }

	public string TemperatureAdjustGain { get; set; }
}
