/*
 * Pressure sources as ushort: a constant, sensor 1 or 2 as gauge or absolute, or the internal
 * sensor.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeometricExpansion.Enums
{
    internal enum PressureSourceEnum : ushort
    {
        ConstValue = 0,

        GaugePressureSensor1 = 1,

        AbsolutePressureSensor1 = 2,

        GaugePressureSensor2 = 3,

        AbsolutePressureSensor2 = 4,

        InternalSensor = 5
    }
}
