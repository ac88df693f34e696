using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Enums
{
    /// <summary>
    /// Mode of the pulse output, in the order of the PulseOutMode0..3 captions.
    /// </summary>
    internal enum PulseOutMode : UInt16
    {
        Proportional = 0,
        Spot = 1,
        Alarm = 2,
        Channel = 3,
    }
}
