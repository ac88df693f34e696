using System;

namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    /// <summary>
    /// Bits of a secondary module's status register (DeviceStatus) that the settings panels
    /// test. A set HighAccessMode bit means the module accepts configuration writes.
    /// </summary>
    [Flags]
    public enum StatusRegisterEnum
    {
        HighAccessMode = 1 << 3
    }
}
