/*
 * UInt16 codes for liquid Coriolis measurement parameters, each set explicitly within 101 to 121,
 * with 0 as Undefined.
 */
using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    /// <summary>
    /// Параметры измерения для кориолис-жидкость.
    /// </summary>
    internal enum LiquidCoriolis_MeasureParameterEnum : UInt16
    {
        Undefined = 0,
        MassFlowRate = 101,
        Temperature = 102,
        VolumeFlowRate = 104, // Объемный расход жидкости
        Density = 105,

        /// <summary>
        /// The totals are not contiguous: no member takes 107 through 110 or 118.
        /// </summary>
        TotalVolumeOcPos = 106,
        TotalVolumeOcNeg = 111,
        TotalVolumeErrOcPos = 112,
        TotalVolumeErrOcNeg = 113,
        TotalVolumeNcPos = 114,
        TotalVolumeNcNeg = 115,
        TotalVolumeErrNcPos = 116,
        TotalVolumeErrNcNeg = 117,
        /// <summary>
        /// TotalMassPos takes 103, between Temperature and VolumeFlowRate, not a slot after the
        /// volume totals.
        /// </summary>
        TotalMassPos = 103,
        TotalMassNeg = 119,
        TotalMassErrPos = 120,
        TotalMassErrNeg = 121,
    }
}
