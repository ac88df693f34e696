/*
 * A parameter name and its value, both kept as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class DataLogs
{
	public string Parameter { get; set; }

	public string Value { get; set; }
}
