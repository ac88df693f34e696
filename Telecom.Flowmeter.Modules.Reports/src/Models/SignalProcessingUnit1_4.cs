/*
 * One table row: a SignalProcessingUnit column followed by eight ray columns, Rays1_1 to Rays2_4,
 * all held as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class SignalProcessingUnit1_4
{
	public string SignalProcessingUnit { get; set; }

	public string Rays1_1 { get; set; }

	public string Rays1_2 { get; set; }

	public string Rays1_3 { get; set; }

	public string Rays1_4 { get; set; }

	public string Rays2_1 { get; set; }

	public string Rays2_2 { get; set; }

	public string Rays2_3 { get; set; }

	public string Rays2_4 { get; set; }
}
