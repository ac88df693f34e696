/*
 * Forward and reverse volume counter readings, each with an error counterpart and a total, held as
 * text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class CounterValues
{
	public string ForwardVolume { get; set; }

	public string ForwardVolumeErr { get; set; }

	public string ForwardVolumeTotal { get; set; }

	public string ReversedVolume { get; set; }

	public string ReverseVolumeErr { get; set; }

	public string ReverseVolumeTotal { get; set; }
}
