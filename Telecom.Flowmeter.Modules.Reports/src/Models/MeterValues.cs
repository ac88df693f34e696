/*
 * Meter readings for a report: gas velocity, speed of sound, corrected pressure and temperature,
 * regime, write protection and status, all as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class MeterValues
{
	public string VelocityOfGas { get; set; }

	public string SpeedOfSound { get; set; }

	public string CorrPressure { get; set; }

	public string CorrTemperature { get; set; }

	public string OperatingRegime { get; set; }

	public string ParameterWriteProtection { get; set; }

	public string MeterStatus { get; set; }
}
