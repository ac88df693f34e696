/*
 * Flow PT configuration and four CCMedium values, indexed 0 to 3, all held as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class Reynold
{
	public string FlowPTConfig { get; set; }

	public string CCMedium0 { get; set; }

	public string CCMedium1 { get; set; }

	public string CCMedium2 { get; set; }

	public string CCMedium3 { get; set; }
}
