/*
 * Status codes 1 to 6 of a write task; a zero default matches no member.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum DeviceDataWritingStatusEnum : int
    {
        InProgress = 1,
        Created = 2,
        Complete = 3,
        Canceled = 4,
        Aborted = 5,
        Waiting = 6
    }
}
