/*
 * Names the ushort codes for liquid Coriolis measurement parameters, with Undefined as 0. The
 * other values are not contiguous, so a numeric range check cannot validate a code.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    internal enum LiquidCoriolis_MeasureParameterEnum : ushort
    {
        Undefined = 0,
        MassFlowRate = 101,
        Temperature = 102,
        VolumeFlowRate = 104,
        Density = 105,
        /// <summary>
        /// Valued 602, outside the 101 to 121 span that holds the other members.
        /// </summary>
        TotalVolumeOcPos = 602,
        TotalVolumeOcNeg = 111,
        TotalVolumeErrOcPos = 112,
        TotalVolumeErrOcNeg = 113,
        TotalVolumeNcPos = 114,
        TotalVolumeNcNeg = 115,
        TotalVolumeErrNcPos = 116,
        TotalVolumeErrNcNeg = 117,
        TotalMassPos = 103,
        TotalMassNeg = 119,
        TotalMassErrPos = 120,
        TotalMassErrNeg = 121
    }
}
