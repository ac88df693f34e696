/*
 * One table row with a MeterBodyPaths column and eight ray columns, Rays1_1 to Rays2_4, all kept
 * as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class MetersBody
{
	public string MeterBodyPaths { get; set; }

	public string Rays1_1 { get; set; }

	public string Rays1_2 { get; set; }

	public string Rays1_3 { get; set; }

	public string Rays1_4 { get; set; }

	public string Rays2_1 { get; set; }

	public string Rays2_2 { get; set; }

	public string Rays2_3 { get; set; }

	public string Rays2_4 { get; set; }
}
