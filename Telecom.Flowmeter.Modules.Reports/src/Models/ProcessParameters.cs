/*
 * Process parameter label with PT update cycle, design pressure and atmospheric pressure, as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class ProcessParameters
{
	public string ProcessParameter_ { get; set; }

	public string PTUpdatecycle { get; set; }

	public string DesignPressure { get; set; }

	public string AtmosphericPressure { get; set; }
}
