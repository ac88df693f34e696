/*
 * Kinds of cache change: an entry added, an entry removed, or everything cleared.
 */
namespace Telecom.Flowmeter.Services.Modbus.Enums
{
    public enum NotifyCacheChangedEnum
    {
        Add = 0,
        Remove = 1,
        Clear = 2
    }
}
