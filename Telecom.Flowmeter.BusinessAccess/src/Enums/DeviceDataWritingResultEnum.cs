/*
 * Final outcome codes 1 to 5 of a device data write.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum DeviceDataWritingResultEnum : int
    {
        Complete = 1,
        Canceled = 2,
        Aborted = 3,
        Overdue = 4,
        Stopped = 5
    }
}
