/*
 * Volume counter label with plain, norm and mass totalizer resolutions, all kept as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class VolumeCounter
{
	public string VolumeCounters { get; set; }

	public string TotalizerResolution { get; set; }

	public string TotalizerNormResolution { get; set; }

	public string TotalizerMassResolution { get; set; }
}
