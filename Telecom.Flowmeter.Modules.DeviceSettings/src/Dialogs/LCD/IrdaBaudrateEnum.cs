using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    /// <summary>
    /// Baud rate of the meter's IrDA port, numbered in the order of the offered rates.
    /// </summary>
    internal enum IrdaBaudrateEnum : UInt16
    {
        Baud9600 = 0,
        Baud19200 = 1,
        Baud38400 = 2,
        Baud57600 = 3,
        Baud115200 = 4,
    }
}
