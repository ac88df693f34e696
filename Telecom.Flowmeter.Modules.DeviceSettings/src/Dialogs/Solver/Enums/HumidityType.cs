/*
 * UInt16 codes for the humidity form: absolute, relative or molar fraction.
 */
using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Enums
{
    internal enum HumidityType : UInt16
    {
        Absolute = 0,
        Relative = 1,
        MolarFraction = 2,
    }
}
