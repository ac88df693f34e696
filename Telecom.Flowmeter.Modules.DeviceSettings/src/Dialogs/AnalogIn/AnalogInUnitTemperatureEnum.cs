/*
 * Temperature unit codes for the unit register, numbered one after another.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.AnalogIn
{
    internal enum AnalogInUnitTemperatureEnum : ushort
    {
        Celsius = 32,
        Fahrenheit = 33,
        Rankine = 34,
        Kelvin = 35,
    }
}
