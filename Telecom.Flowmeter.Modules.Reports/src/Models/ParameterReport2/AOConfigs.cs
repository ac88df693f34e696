/*
 * An analog output configuration label with an on/off flag.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class AOConfigs
{
	public string AOConfig { get; set; }

	public bool IsOn { get; set; }
}
