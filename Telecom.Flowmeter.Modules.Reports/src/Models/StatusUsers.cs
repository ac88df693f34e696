/*
 * A user entry with enable text, a name and an on/off flag.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class StatusUsers
{
	public string EnableUser { get; set; }

	public bool isOn { get; set; }

	public string Name { get; set; }
}
