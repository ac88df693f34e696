/*
 * Signal model settings for a report: transmit frequency, initial gain, periods, brake periods,
 * delay and divider, pre and post timing and periods, and diffraction time. Every value is text,
 * so whoever fills it decides the formatting and units.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport;

internal class ParametersSignalsModel1_4
{
	public string SignalModels { get; set; }

	public string TxFrequency { get; set; }

	public string GainInit { get; set; }

	public string Periods { get; set; }

	public string BrakePeriods { get; set; }

	public string BrakeDelay { get; set; }

	public string BrakeDiv { get; set; }

	public string PreTimeInit { get; set; }

	public string PostTimeInit { get; set; }

	public string PrePeriods { get; set; }

	public string PostPeriods { get; set; }

	public string DiffractionTime { get; set; }
}
