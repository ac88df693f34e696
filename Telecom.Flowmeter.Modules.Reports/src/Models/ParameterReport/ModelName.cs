/*
 * Wraps a single model name string for display in a report.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport;

internal class ModelName
{
	public string ModelName_ { get; set; }
}
