/*
 * One table row: a PathCompConditions1 column followed by eight ray columns, Ray1 to Ray8, all
 * held as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class PathCompConditions
{
	public string PathCompConditions1 { get; set; }

	public string Ray1 { get; set; }

	public string Ray2 { get; set; }

	public string Ray3 { get; set; }

	public string Ray4 { get; set; }

	public string Ray5 { get; set; }

	public string Ray6 { get; set; }

	public string Ray7 { get; set; }

	public string Ray8 { get; set; }
}
