/*
 * Each archive kind is a distinct power-of-two flag, and combined values match no case in the
 * context constructors.
 */
using System;

namespace Telecom.Flowmeter.Modules.Archives.Enum
{
    [Flags]
    enum ArchiveType
    {
        Minute = 1,
        Hour = 2,
        Day = 4,
        Month = 8,
        Custom = 16,
        TwoHour = 32,
        Shift = 64,
        Consist = 128,
    }
}
