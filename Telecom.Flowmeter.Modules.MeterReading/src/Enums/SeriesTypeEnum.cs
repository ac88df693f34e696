/*
 * Names the kinds of series the meter-reading time-line chart can draw. None is listed first, so
 * it is the enum's default value, 0.
 */
namespace Telecom.Flowmeter.Modules.MeterReading.Enums
{
    /// <summary>
    /// Series shown by the time-line chart.
    /// </summary>
    public enum SeriesTypeEnum
    {
        None,
        VolumeFlowActualCondition,
        VolumeFlowNormalCondition,
        AvgGasOfSpeed,
        GasOfSpeed,
        AvgSoundOfSpeed,
        SoundOfSpeed,
        TemperatureAndPressure,
        Performance,
        AvgPerformance,
        AutomaticGainControl,
        ProfileFactor,
        AsymmetryFactor,
        SwirlNumber
    }
}
