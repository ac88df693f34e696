/*
 * One calibration row with point, Q/Qmax, Q and deviation, all as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class Calibration
{
	public string Point { get; set; }

	public string Q_Qmax { get; set; }

	public string Q { get; set; }

	public string Deviation { get; set; }
}
