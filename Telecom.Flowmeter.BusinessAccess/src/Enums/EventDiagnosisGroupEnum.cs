/*
 * Groups a diagnostic event belongs to: system, two paths, archives, event logs or measurer.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
	public enum EventDiagnosisGroupEnum : int
	{
		System = 1,
		Path1 = 2,
		Path2 = 3,
		Archives = 4,
		Eventlogs = 5,
		Measurer = 6,
	}
}
