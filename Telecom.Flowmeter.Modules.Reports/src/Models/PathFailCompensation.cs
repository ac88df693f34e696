/*
 * Path compensation valid flag, average weight, and high and low class values, as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class PathFailCompensation
{
	public string PathCompValid { get; set; }

	public string PathCompAverWeight { get; set; }

	public string PathCompClassHi { get; set; }

	public string PathCompClassLo { get; set; }
}
