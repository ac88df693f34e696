/*
 * UInt16 codes naming a numeric value type, with Void as zero.
 */
using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    internal enum TypeCodeLcd : UInt16
    {
        Void = 0,
        Single = 1,
        Double = 2,
        Int16 = 3,
        Int32 = 4,
    }
}
