/*
 * Six CCLinearization values, indexed 0 to 5, each held as text rather than as numbers.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class Reynold1
{
	public string CCLinearization0 { get; set; }

	public string CCLinearization1 { get; set; }

	public string CCLinearization2 { get; set; }

	public string CCLinearization3 { get; set; }

	public string CCLinearization4 { get; set; }

	public string CCLinearization5 { get; set; }
}
