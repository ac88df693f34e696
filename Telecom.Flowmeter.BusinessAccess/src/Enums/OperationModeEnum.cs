/*
 * Mode flags where Operating is 0, meaning no flag is set; for example, Maintenance | Emulation =
 * 5.
 */
using System;

namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    [Flags]
    public enum OperationModeEnum : ushort
    {
        Operating = 0x0000,
        Maintenance = 0x0001,
        Calibration = 0x0002,
        Emulation = 0x0004
    }
}
