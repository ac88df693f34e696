/*
 * Digital output configuration with signal status and switching state, as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models.ParameterReport2;

internal class Config
{
	public string ConfigDO { get; set; }

	public string SignalStatus { get; set; }

	public string SwitchingState { get; set; }
}
