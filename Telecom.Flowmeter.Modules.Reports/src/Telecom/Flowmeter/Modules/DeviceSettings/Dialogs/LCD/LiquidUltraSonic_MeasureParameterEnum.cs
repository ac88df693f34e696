/*
 * Names the ushort codes 601 to 606 for liquid ultrasonic measurement parameters, plus Undefined
 * as 0.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    internal enum LiquidUltraSonic_MeasureParameterEnum : ushort
    {
        Undefined = 0,
        VolumeFlowActualCondition = 601,
        FlowRateMass = 602,
        VelocityOfGas = 603,
        SpeedOfSound = 604,
        TotalVolumeOcPos = 605,
        TotalVolumeOcNeg = 606
    }
}
