/*
 * Plain holder of the adjustment mode, fixed temperature and pressure, and the operating pressure
 * bounds, all as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class Adjustment1
{
	public string AdjustMode { get; set; }

	public string FixedTemperature { get; set; }

	public string FixedPressure { get; set; }

	public string MinOperatingPressure { get; set; }

	public string MaxOperatingPressure { get; set; }
}
