/*
 * The pressure input's HART address, serial, source, and adjustment offset and gain, all held as
 * text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class PressureHART
{
	public string PressureHARTAddr { get; set; }

	public string PressureELGASSerial { get; set; }

	public string PressureSource { get; set; }

	public string PressureAdjustOffset { get; set; }

	public string PressureAdjustGain { get; set; }
}
