/*
 * Names the ushort codes 0 to 23 for gas ultrasonic measurement parameters. Undefined is 0, so a
 * default or unset value reads as no parameter.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    internal enum GasUltraSonic_MeasureParameterEnum : ushort
    {
        Undefined = 0,
        TotalVolumeOcPos = 1,
        TotalVolumeOcNeg = 2,
        TotalVolumeErrOcPos = 3,
        TotalVolumeErrOcNeg = 4,
        TotalVolumeNcPos = 5,
        TotalVolumeNcNeg = 6,
        TotalVolumeErrNcPos = 7,
        TotalVolumeErrNcNeg = 8,
        TotalMassPos = 9,
        TotalMassNeg = 10,
        /// <summary>
        /// This member is written before TotalMassErrPos but valued 12. The assigned numbers, not
        /// source order, fix each code.
        /// </summary>
        TotalMassErrNeg = 12,
        TotalMassErrPos = 11,
        VolumeOc = 13,
        VolumeNc = 14,
        VoG = 15,
        VoS = 16,
        MolarMass = 17,
        MassFlowRate = 18,
        DensityOc = 19,
        DensityNc = 20,
        Temperature = 21,
        Pressure = 22,
        Compressibility = 23
    }
}
