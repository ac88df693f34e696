/*
 * Diagnostic limits for phase shift, second maximum, SNR and VOG, all kept as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class IntegratedDiagnostics2
{
	public string LimitPhaseShift { get; set; }

	public string Limit2ndMax { get; set; }

	public string LimitSNR { get; set; }

	public string LimitVOG { get; set; }
}
