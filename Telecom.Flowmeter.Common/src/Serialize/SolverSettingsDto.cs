/*
 * A plain bag of public read/write auto-properties, with the implicit parameterless constructor
 * that XmlSerializer needs to build it on load. XmlSerializer writes each property as an element
 * named after it, so renaming, retyping or removing one changes the file format. A file written
 * before a rename loads that value as 0, because unknown elements are skipped and absent ones keep
 * the default.
 */
using System;

namespace Telecom.Flowmeter.Common.Serialize
{
    /// <summary>
    /// Solver settings of a gas or liquid meter: the gas composition as 0..1 fractions, the
    /// calculation methods and sources, the constants, and the results the device calculated.
    /// Register maps bind these properties to device registers of the same type, and
    /// ComponentSerialize keeps them in gas composition files.
    /// </summary>
    [Serializable]
    public class SolverSettingsDto
    {
        /// <summary>
        /// Method and source selectors are raw ushort codes. The XML holds only the number, and
        /// nothing here checks that it names a known choice.
        /// </summary>
        public ushort VolumeCalcMethod { get; set; }
        public ushort MassCalcMethod { get; set; }
        public ushort HumidityType { get; set; }
        public ushort TemperatureSource { get; set; }
        public ushort PressureSource { get; set; }

        /// <summary>
        /// XmlSerializer writes floats in the invariant culture, so a file saved under a
        /// comma-separator locale still loads elsewhere. A float keeps about seven significant
        /// digits of each fraction.
        /// </summary>
        public float FractionCH4 { get; set; }
        public float FractionC2H6 { get; set; }
        public float FractionC3H8 { get; set; }
        public float FractionC4H10i { get; set; }
        public float FractionC4H10n { get; set; }
        public float FractionC5H12i { get; set; }
        public float FractionC5H12n { get; set; }
        public float FractionC6H14 { get; set; }
        public float FractionC7H16 { get; set; }
        public float FractionC8H18 { get; set; }
        public float FractionO2 { get; set; }
        public float FractionN2 { get; set; }
        public float FractionHe { get; set; }
        public float FractionH2 { get; set; }
        public float FractionAr { get; set; }
        public float FractionCO2 { get; set; }
        public float FractionCO { get; set; }
        public float FractionC2H4 { get; set; }
        public float FractionNH3 { get; set; }
        public float FractionH2S { get; set; }
        public float Humidity { get; set; }
        public float HumidityP { get; set; }
        public float HumidityT { get; set; }
        public float DensityZero { get; set; }
        public float Calorific { get; set; }
        public float Density { get; set; }
        public float Compressibility { get; set; }
        public float DensityConst { get; set; }
        public float Viscosity { get; set; }
        public float TemperatureConst { get; set; }
        public float PressureConst { get; set; }
        public float AmbientPressure { get; set; }
        public float MolarMassConst { get; set; }
        public float KappaConst { get; set; }
        /// <summary>
        /// Device-calculated results are saved and loaded like the inputs, so loading a file
        /// replaces them with whatever the file holds.
        /// </summary>
        public float CalcDensity { get; set; }
        public float CalcDensityZero { get; set; }
        public float DryCoefficient { get; set; }
        public float CompressibilityFactor { get; set; }
        public float CompressibilityFactorNorm { get; set; }
        public float CompressibilityRatio { get; set; }
        public float DensityNormMethod { get; set; }
        public float Kappa { get; set; }
        public float DynViscosity { get; set; }
        /// <summary>
        /// The element name in files is this identifier exactly as spelled here, so a rename stops
        /// existing files from filling it.
        /// </summary>
        public float VosСalc { get; set; }
        public float MolarMass { get; set; }
        public float DensityOc { get; set; }
        public float FlowRateMass { get; set; }
        public float Temperature { get; set; }
        public float Pressure { get; set; }
        public float TemperatureCalc { get; set; }
    }
}
