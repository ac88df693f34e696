/*
 * A ray's status text with a boolean flag that says whether it is shown.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport;

internal class RayStatus
{
	public string Value { get; set; }

	public bool Visible { get; set; }
}
