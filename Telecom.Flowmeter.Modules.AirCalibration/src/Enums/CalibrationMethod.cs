namespace Telecom.Flowmeter.Modules.AirCalibration.Enums
{
    /// <summary>
    /// Сценарии поверки по сжатому газу КПР171
    /// </summary>
    internal enum CalibrationMethod : ushort
    {
        NoCalibration = 0,

        ConstantFactor = 1,

        PiecewiseLinear = 2,

        PiecewiseLinearReverse = 3,
    }
}
