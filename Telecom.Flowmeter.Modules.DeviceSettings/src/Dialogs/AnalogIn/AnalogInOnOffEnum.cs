/*
 * Analog-input on/off state stored as a ushort, with On as 1 and Off as 0.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.AnalogIn
{
    internal enum AnalogInOnOffEnum : ushort
    {
        On = 1,
        Off = 0,
    }
}
