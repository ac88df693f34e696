/*
 * SOS maximum and minimum plus the good and fail acceptance rate limits, all kept as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class IntegratedDiagnostics1
{
	public string SOSMax { get; set; }

	public string SOSMin { get; set; }

	public string LimitAcceptanceRateGood { get; set; }

	public string LimitAcceptanceRateFail { get; set; }
}
