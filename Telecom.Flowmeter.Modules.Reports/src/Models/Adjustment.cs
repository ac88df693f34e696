/*
 * Plain holder of five adjustment settings, each kept as display text rather than as numbers.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class Adjustment
{
	public string CutOffFlow { get; set; }

	public string AdjustQmin { get; set; }

	public string AdjustQmax { get; set; }

	public string TestPressure { get; set; }

	public string TestTemperature { get; set; }
}
