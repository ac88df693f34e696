/*
 * Device identification name and three serial numbers as uint, with the name, company and location
 * fields kept as char arrays rather than strings.
 */
namespace Telecom.Flowmeter.Modules.Reports.Models;

internal class SavedDeviceInfo
{
	public char[] IdentificationName { get; set; }

	public uint SerialDevice { get; set; }

	public uint SerialBOI { get; set; }

	public uint SerialUI { get; set; }

	public char[] Company { get; set; }

	public char[] Address { get; set; }

	public char[] City { get; set; }

	public char[] Country { get; set; }
}
