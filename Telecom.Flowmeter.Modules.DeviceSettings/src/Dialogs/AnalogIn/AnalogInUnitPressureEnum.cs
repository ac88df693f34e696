/*
 * Pressure unit codes stored in the unit register; the numbering has gaps.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.AnalogIn
{
    internal enum AnalogInUnitPressureEnum : ushort
    {
        Bar = 7,
        MilliBar = 8,
        KgPerSquareCm = 10,
        Pascal = 11,
        KiloPascal = 12,
        MegaPascal = 237,
    }
}
