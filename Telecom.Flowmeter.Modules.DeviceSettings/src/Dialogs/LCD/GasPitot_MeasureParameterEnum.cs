using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    /// <summary>
    /// Параметры измерения для Pitot-газ.
    /// </summary>
    internal enum GasPitot_MeasureParameterEnum : UInt16
    {
        ///< inputValue = volumeFlowActualCondition;
        VolumeFlowActualCondition = 201,
        ///< inputValue = pressure;
        Pressure = 202,
        ///< inputValue = zero_dif_pressure;
        ZeroDifPressure = 203,
        ///< inputValue = temperature;
        Temperature = 204,
        ///< inputValue = flowRateMass;
        FlowRateMass = 205,
        ///< inputValue = velocityOfGas;
        VelocityOfGas = 206,
        ///< inputValue = densityOc;
        DensityOc = 207,
        ///< inputValue = volumeFlowNormalCondition;
        VolumeFlowNormalCondition = 208
    }
}
