/*
 * Combinable flags for transmit polarity bits 0, 1, 5 and 6; None is zero, and bits 2 to 4 have no
 * name.
 */
using System;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Enums
{
    /// <summary>
    /// Polarity
    /// </summary>
    [Flags]
    internal enum TxPolarityEnum : int
    {
        None = 0,
        Bit0 = 1 << 0,
        Bit1 = 1 << 1,
        Bit5 = 1 << 5,
        Bit6 = 1 << 6
    }
}
