/*
 * Device summary fields for a report, all kept as text.
 */
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.Reports.Models;

/// <summary>
/// Derives from BindableBase, but every property is auto-implemented, so none raises change
/// notifications and a bound view sees only the values present when it reads them.
/// </summary>
internal class ParametersDevice : BindableBase
{
	public string DeviceType { get; set; }

	public string PathNumber { get; set; }

	public string Diameter { get; set; }

	public string PipeDiameter { get; set; }

	public string FirmwareVersion { get; set; }

	public string AdjustMode { get; set; }

	public string ImpulseFactor { get; set; }

	public string ReverseImpulseFactor { get; set; }

	public string MinOperatingPressure { get; set; }

	public string MaxOperatingPressure { get; set; }

	public string FlowPTConfig { get; set; }

	public string Stacking { get; set; }

	public string UnitSystem { get; set; }
}
