namespace Telecom.Flowmeter.Common.Utils
{
    /// <summary>
    /// Firmware versions that screens tell apart, as the device reports them in its version
    /// register: the digits of the version name run together (557.300 is 557300).
    /// </summary>
    public enum FirmwareVersionEnum
    {
        Version_557_300 = 557300,
        Version_557_300_001 = 557300001
    }
}
