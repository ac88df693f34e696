/*
 * Direction codes of an event: incoming is 1 and outgoing is 2.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
	public enum EventDirectionEnum : int
	{
		Incoming = 1,
		Outcoming = 2,
	}
}
