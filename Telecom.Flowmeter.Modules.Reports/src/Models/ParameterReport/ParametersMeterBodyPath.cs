/*
 * Length, angle and weight for one ray path, plus a WPF Visibility that shows or hides it.
 */
using System.Windows;

namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport;

internal class ParametersMeterBodyPath
{
	public string LenghtRay { get; set; }

	public string AngleRay { get; set; }

	public string Weight { get; set; }

	public Visibility Visible { get; set; }
}
