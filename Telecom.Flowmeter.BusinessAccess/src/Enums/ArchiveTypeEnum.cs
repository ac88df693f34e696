/*
 * Archive period flags, one bit each, so they combine; for example, ByHour | ByDay = 0x6.
 */
using System;

namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    [Flags]
    public enum ArchiveTypeEnum : int
    {
        ByMinute = 0x0001,
        ByHour = 0x0002,
        ByDay = 0x0004,
        ByMonth = 0x0008,
        Custom = 0x0010,
    }
}
