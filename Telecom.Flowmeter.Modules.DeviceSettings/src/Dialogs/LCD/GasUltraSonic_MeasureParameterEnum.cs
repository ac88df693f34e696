/*
 * UInt16 codes for gas ultrasonic measurement parameters, with 0 as Undefined and members coded 1
 * through 23.
 */
using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    /// <summary>
    /// Параметры измерения для ультразвук-газ.
    /// </summary>
    internal enum GasUltraSonic_MeasureParameterEnum : UInt16
    {
        Undefined = 0,
        TotalVolumeOcPos = 1,
        TotalVolumeOcNeg,
        TotalVolumeErrOcPos,
        TotalVolumeErrOcNeg,
        TotalVolumeNcPos,
        TotalVolumeNcNeg,
        TotalVolumeErrNcPos,
        TotalVolumeErrNcNeg,
        /// <summary>
        /// Implicit numbering continues here, making TotalMassPos 9 and TotalMassNeg 10.
        /// </summary>
        TotalMassPos,
        TotalMassNeg,        
        /// <summary>
        /// The explicit values put ErrPos at 11 and ErrNeg at 12, whatever the declaration order.
        /// </summary>
        TotalMassErrNeg = 12,  
        TotalMassErrPos = 11,  
        VolumeOc = 13,
        VolumeNc,
        VoG,
        VoS,
        MolarMass,
        MassFlowRate,
        DensityOc,
        DensityNc,
        Temperature,
        Pressure,
        Compressibility
    }
}
