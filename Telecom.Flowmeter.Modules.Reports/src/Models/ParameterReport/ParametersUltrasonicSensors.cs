/*
 * Paired A and B serial numbers and lengths, plus time offset, time difference and two periods,
 * all stored as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport;

internal class ParametersUltrasonicSensors
{
	public string SerialA { get; set; }

	public string SerialB { get; set; }

	public string LenghtA { get; set; }

	public string LenghtB { get; set; }

	public string TimeOffset { get; set; }

	public string TimeDifference { get; set; }

	public string Period1 { get; set; }

	public string Period2 { get; set; }
}
