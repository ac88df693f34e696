using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Enums
{
    /// <summary>
    /// (EN) Source pulse counter.
    /// (RU) Источник для частотно-импульсного выхода.
    /// </summary>
    internal enum PulseOutParameter : UInt16
    {
        /// <summary>
        /// Only VolumeOc has an explicit value, and the rest count up from 0 in order, so
        /// Compressibility is 18. Inserting or moving a member shifts every later code sent to the
        /// meter.
        /// </summary>
        VolumeOc = 0, //< (EN) Volumetric flow at operating conditions. 
        VolumeNc,      //< (EN) Volume flow at normal conditions.
        VoG,           //< (EN) Velocity of gas. 
        VoS,           //< (EN) Velocity of sound. 
        MolarMass,     //< (EN) Molar mass of gas.
        Mass,          //< (EN) Mass flow.
        DensityOc,     //< (EN) Density of liquid or gas depending on the new number(in case for liquid, its at operating conditions). 
        DensityNc,     //< (EN) Density of liquid or gas depending on the new number(in case for liquid -it's at the normal conditions). 
        Temperature,   //< (EN) Temperature of medium. Depending if for liquid or gas.
        Pressure,      //< (EN) Pressure of gas. 
        VolumeOCPos,   //< (EN) Pot. volume flow. at operat.cond. 
        VolumeOCNeg,   //< (EN) Neg. volume flow. at operat.cond. 
        VolumeSCPos,   //< (EN) Pot. volume flow. at NORM.cond. 
        VolumeSCNeg,   //< (EN) Neg. volume flow. at NORM.cond.
        MassPos,       //< (EN) Pot. mass flow.
        MassNeg,       //< (EN) Neg. mass flow. 
        /// <summary>
        /// TemperatureBOI is 16 and TestFrequency is 17.
        /// </summary>
        TemperatureBOI,//< (EN) Test frequency source 
        TestFrequency, //< (EN) Test frequency. 
        Compressibility  //< (EN) Gas compression factor
    }
}
