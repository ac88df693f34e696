/*
 * Analog input sensor types, as raw ushort values.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.AnalogIn
{
    internal enum AnalogInSensorTypeEnum : ushort
    {
        Hart = 0,
        Pressure = 1,
        Temperature = 2,
    }
}
