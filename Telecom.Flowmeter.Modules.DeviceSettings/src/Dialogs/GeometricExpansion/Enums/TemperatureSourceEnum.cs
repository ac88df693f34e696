/*
 * Temperature sources as ushort: a constant, measured temperature 1 or 2, or the internal sensor.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeometricExpansion.Enums
{
    internal enum TemperatureSourceEnum : ushort
    {
        ConstValue = 0,

        MeasTemperature1 = 1,

        MeasTemperature2 = 2,

        InternalSensor = 3
    }
}
