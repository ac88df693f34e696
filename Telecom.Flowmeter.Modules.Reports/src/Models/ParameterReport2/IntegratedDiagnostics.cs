/*
 * Diagnostic limits: low and high slope limits and the maximum and minimum window size, as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class IntegratedDiagnostics
{
	public string LimitSlopeLo { get; set; }

	public string LimitSlopeHi { get; set; }

	public string WinsizeMax { get; set; }

	public string WinsizeMin { get; set; }
}
