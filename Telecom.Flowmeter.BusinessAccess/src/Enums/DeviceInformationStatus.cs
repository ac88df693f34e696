/*
 * Information levels rising numerically from Notify to Critical, with Undefined as zero.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum DeviceInformationStatus : int
    {
        Undefined = 0,
        Notify = 1,
        Warning = 2,
        Critical = 3
    }
}
