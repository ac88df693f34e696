/*
 * Event severity codes 1 to 3, rising from information to critical.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
	public enum EventSeverityEnum : int
	{
		Information = 1,
		Warning = 2,
		Critical = 3,
	}
}
