/*
 * Holds one gas ultrasonic archive record as plain settable properties, with no logic of its own.
 * Most properties carry a DisplayExt attribute with a key string and up to three flags: Set1, Set2
 * and Set3. Set1 gathers Status, TemperatureSolv, PowerSolver, Performence, temperature, pressure,
 * density, operating, mass and standard totals. Set2 gathers the two flow-rate method bytes and
 * the component fields. Set3 gathers Status, temperature, pressure, density, operating, normalized
 * and mass totals, and the components. Type and DeviceIndex have no attribute, while State,
 * ArchiveCRC, ParamVoG, ParamVoS and the six Error totals have a key but no set flag.
 */
namespace Telecom.Flowmeter.Modules.Archives.Models
{
    /// <summary>
    /// Public, while LiquidCoriolisRecordDto and UzsArchiveRecordDto have no access modifier and so
    /// are internal to their assembly.
    /// </summary>
    public class GasUltraSonicRecordDto
    {
        public ushort Type { get; set; }

        public ushort DeviceIndex { get; set; }

        /// <summary>
        /// RelativeNumber, Date and MeasureTime are the only fields here flagged in all three sets.
        /// </summary>
        [DisplayExt("ParamRelativeNum", Set1 = true, Set2 = true, Set3 = true)]
        public ushort RelativeNumber { get; set; }

        /// <summary>
        /// A 64-bit status word, twice the width of the 32-bit State below; it is in Set1 and Set3
        /// but not Set2.
        /// </summary>
        [DisplayExt("ParamStatus", Set1 = true, Set3 = true)]
        public ulong Status { get; set; }

        /// <summary>
        /// A signed byte, so it holds -128 to 127, whereas PowerSolver and Performence are unsigned
        /// bytes holding 0 to 255.
        /// </summary>
        [DisplayExt("ParamTemperatureSolv", Set1 = true)]
        public sbyte TemperatureSolv { get; set; }

        [DisplayExt("ParamPowerSolv", Set1 = true)]
        public byte PowerSolver { get; set; }

        [DisplayExt("ParamPerformence", Set1 = true)]
        public byte Performence { get; set; }

        /// <summary>
        /// Has a key but no set flag here, whereas the State field of UzsArchiveRecordDto is in
        /// Set1.
        /// </summary>
        [DisplayExt("ParamState")]
        public uint State { get; set; }

        /// <summary>
        /// The value stays a raw 32-bit unsigned integer; the attribute's DataType names
        /// System.DateTime, but this class converts nothing. MeasureTime pairs a uint with
        /// System.TimeSpan the same way.
        /// </summary>
        [DisplayExt("ParamDate", DataType = typeof(System.DateTime), Set1 = true, Set2 = true, Set3 = true)]
        public uint Date { get; set; }

        [DisplayExt("ParamMeasureTime", DataType = typeof(System.TimeSpan), Set1 = true, Set2 = true, Set3 = true)]
        public uint MeasureTime { get; set; }

        /// <summary>
        /// These two byte fields are in Set2 only, and neither of the other record DTOs has them.
        /// </summary>
        [DisplayExt("ParamVolumeFlowrateMethod", Set2 = true)]
        public byte VolumeFlowrateMethod { get; set; }

        [DisplayExt("ParamMassFlowrateMethod", Set2 = true)]
        public byte MassFlowrateMethod { get; set; }

        /// <summary>
        /// Temperature, Pressure and NormDensity are single-precision and in Set1 and Set3; the
        /// volume and mass totals below are double-precision.
        /// </summary>
        [DisplayExt("ParamTemperature", Set1 = true, Set3 = true)]
        public float Temperature { get; set; }

        [DisplayExt("ParamPressure", Set1 = true, Set3 = true)]
        public float Pressure { get; set; }

        [DisplayExt("ParamNormDensity", Set1 = true, Set3 = true)]
        public float NormDensity { get; set; }

        [DisplayExt("ParamVolumeOperatingPos", Set1 = true, Set3 = true)]
        public double VolumeOperatingPos { get; set; }

        [DisplayExt("ParamVolumeOperatingNeg", Set1 = true, Set3 = true)]
        public double VolumeOperatingNeg { get; set; }

        /// <summary>
        /// The normalized totals are in Set3 only, while the operating totals above are in Set1 and
        /// Set3.
        /// </summary>
        [DisplayExt("ParamVolumeNormalizedPos", Set3 = true)]
        public double VolumeNormalizedPos { get; set; }

        [DisplayExt("ParamVolumeNormalizedNeg", Set3 = true)]
        public double VolumeNormalizedNeg { get; set; }

        [DisplayExt("ParamMassPos", Set1 = true, Set3 = true)]
        public double MassPos { get; set; }

        [DisplayExt("ParamMassNeg", Set1 = true, Set3 = true)]
        public double MassNeg { get; set; }

        /// <summary>
        /// Has a key but no set flag, unlike UzsArchiveRecordDto, where ArchiveCRC is in Set1 and
        /// Set2.
        /// </summary>
        [DisplayExt("ParamCRC")]
        public uint ArchiveCRC { get; set; }

        /// <summary>
        /// The twenty float fields from here to ParamH2S are all in Set2 and Set3. Their keys add
        /// an underscore after Param and keep lower-case i and n, so no key equals its property
        /// name (Param_iC4H10 against ParamIC4H10).
        /// </summary>
        [DisplayExt("Param_CH4", Set2 = true, Set3 = true)]
        public float ParamCH4 { get; set; }
        [DisplayExt("Param_C2H6", Set2 = true, Set3 = true)]
        public float ParamC2H6 { get; set; }
        [DisplayExt("Param_C3H8", Set2 = true, Set3 = true)]
        public float ParamC3H8 { get; set; }
        [DisplayExt("Param_iC4H10", Set2 = true, Set3 = true)]
        public float ParamIC4H10 { get; set; }
        [DisplayExt("Param_nC4H10", Set2 = true, Set3 = true)]
        public float ParamNC4H10 { get; set; }
        [DisplayExt("Param_iC5H12", Set2 = true, Set3 = true)]
        public float ParamIC5H12 { get; set; }
        [DisplayExt("Param_nC5H12", Set2 = true, Set3 = true)]
        public float ParamNC5H12 { get; set; }
        [DisplayExt("Param_C6H14", Set2 = true, Set3 = true)]
        public float ParamC6H14 { get; set; }
        [DisplayExt("Param_C7H16", Set2 = true, Set3 = true)]
        public float ParamC7H16 { get; set; }
        [DisplayExt("Param_C8H18", Set2 = true, Set3 = true)]
        public float ParamC8H18 { get; set; }
        [DisplayExt("Param_O2", Set2 = true, Set3 = true)]
        public float ParamO2 { get; set; }
        [DisplayExt("Param_N2", Set2 = true, Set3 = true)]
        public float ParamN2 { get; set; }
        [DisplayExt("Param_He", Set2 = true, Set3 = true)]
        public float ParamHe { get; set; }
        [DisplayExt("Param_H2", Set2 = true, Set3 = true)]
        public float ParamH2 { get; set; }
        [DisplayExt("Param_Ar", Set2 = true, Set3 = true)]
        public float ParamAr { get; set; }
        [DisplayExt("Param_CO2", Set2 = true, Set3 = true)]
        public float ParamCO2 { get; set; }
        [DisplayExt("Param_CO", Set2 = true, Set3 = true)]
        public float ParamCO { get; set; }
        [DisplayExt("Param_C2H4", Set2 = true, Set3 = true)]
        public float ParamC2H4 { get; set; }
        [DisplayExt("Param_NH3", Set2 = true, Set3 = true)]
        public float ParamNH3 { get; set; }
        [DisplayExt("Param_H2S", Set2 = true, Set3 = true)]
        public float ParamH2S { get; set; }

        /// <summary>
        /// ParamVoG and ParamVoS, like the six Error totals that follow, carry a key but no set
        /// flag.
        /// </summary>
        [DisplayExt("ParamVoG")]
        public float ParamVoG { get; set; }

        [DisplayExt("ParamVoS")]
        public float ParamVoS { get; set; }

        [DisplayExt("ParamErrorVolumeOperatingPos")]
        public double ErrorVolumeOperatingPos { get; set; }

        [DisplayExt("ParamErrorVolumeOperatingNeg")]
        public double ErrorVolumeOperatingNeg { get; set; }

        /// <summary>
        /// The standard totals are in Set1 only, the reverse of the normalized totals, which are in
        /// Set3 only.
        /// </summary>
        [DisplayExt("ParamVolumeStandardPos", Set1 = true)]
        public double VolumeStandardPos { get; set; }

        [DisplayExt("ParamVolumeStandardNeg", Set1 = true)]
        public double VolumeStandardNeg { get; set; }

        [DisplayExt("ParamErrorVolumeNormalizedPos")]
        public double ErrorVolumeNormalizedPos { get; set; }

        [DisplayExt("ParamErrorVolumeNormalizedNeg")]
        public double ErrorVolumeNormalizedNeg { get; set; }

        [DisplayExt("ParamErrorMassPos")]
        public double ErrorMassPos { get; set; }

        [DisplayExt("ParamErrorMassNeg")]
        public double ErrorMassNeg { get; set; }

        /// <summary>
        /// In Set1 and Set2 but not Set3. It is a plain settable flag, and nothing in this class
        /// compares it with ArchiveCRC.
        /// </summary>
        [DisplayExt("IsValidCRC", Set1 = true, Set2 = true)]
        public bool IsValidCRC { get; set; }
    }
}
