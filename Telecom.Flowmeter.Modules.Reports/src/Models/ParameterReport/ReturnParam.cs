/*
 * A parameter name with two value columns, both kept as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport;

internal class ReturnParam
{
	public string Parameter { get; set; }

	public string Value1 { get; set; }

	public string Value2 { get; set; }
}
