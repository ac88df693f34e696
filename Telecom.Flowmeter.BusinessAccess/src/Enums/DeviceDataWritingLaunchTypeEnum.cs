/*
 * Whether a device data write starts immediately or after a delay.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum DeviceDataWritingLaunchTypeEnum : int
    {
        LaunchNow = 1,
        LaunchWithDelay = 2
    }
}
