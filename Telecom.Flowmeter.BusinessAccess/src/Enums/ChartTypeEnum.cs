/*
 * Chart data kinds with consecutive codes from 0x01 to 0x1E, covering gas velocity and speed of
 * sound, pressure, flow and totals, coil and signal readings, and thermal energy.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum ChartTypeEnum : int
    {
        VelocityOfGas = 0x0001,
        SpeedOfSound = 0x0002,
        /// <summary>
        /// Performance = 3 equals VelocityOfGas | SpeedOfSound, so these values are plain
        /// identifiers and must not be tested as bit flags.
        /// </summary>
        Performance = 0x0003,
        AutomaticGainControl = 0x0004,
        SignalNoiseRelation = 0x0005,
        RelativeTurbulence = 0x0006,
        TimeLineChart = 0x0007,
        Frequency = 0x0008,
        Pressure = 0x0009,
        Density = 0x000A,
        FlowRateMass = 0x000B,
        DeviceStatus = 0x000C,
        VolumeFlowRate = 0x000D,
        ActualCurrent = 0x000E,
        ActualFrequency = 0x000F,
        HydrodynamicCoeff = 0x0010,
        Temperature = 0x0011,
        TotalVolumeNeg = 0x0012,
        TotalVolumePos = 0x0013,
        VolumeFlowRateAC = 0x0014,
        DriveCoilCurrent = 0x0015,
        LeftSignalAmplitude = 0x0016,
        RightSignalAmplitude = 0x0017,
        TubeVibrationFrequency = 0x0018,
        LiveZero = 0x0019,
        DifferentialPressure = 0x001A,
        AbsolutePressure = 0x001B,
        LossPressure = 0x001C,
        ReynoldsNumber = 0x001D,
        ThermalEnergy = 0x001E,
    };
}
