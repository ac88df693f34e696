/*
 * How a device is reached: offline, serial or Ethernet, with codes starting at 1.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum ConnectionModeEnum : int
    {
        Offline = 0x0001,
        Serial = 0x0002,
        Ethernet = 0x0003,
    }
}
