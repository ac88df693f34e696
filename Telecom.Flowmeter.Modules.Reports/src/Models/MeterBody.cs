/*
 * Meter body description with its diameter, pipe diameter and two CC diameter entries, as text.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class MeterBody
{
	public string MeterBody_ { get; set; }

	public string Diameter { get; set; }

	public string PipeDiameter { get; set; }

	public string CCDiameterPress { get; set; }

	public string CCDiameterTemp { get; set; }
}
