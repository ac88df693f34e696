/*
 * A log configuration label paired with an on/off flag.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class LogsConfig
{
	public string LogConfig { get; set; }

	public bool IsOn { get; set; }
}
