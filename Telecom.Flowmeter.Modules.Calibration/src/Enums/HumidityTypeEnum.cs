/*
 * Humidity input kinds; their values 0, 1 and 2 match the wet_type codes.
 */
namespace Telecom.Flowmeter.Modules.Calibration.Enums
{
    internal enum HumidityTypeEnum : ushort
    {
        Absolute,
        Relative,
        MolarFraction
    }
}
