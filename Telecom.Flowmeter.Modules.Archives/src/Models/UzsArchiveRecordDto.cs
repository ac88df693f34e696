/*
 * Holds one Uzs archive record as plain settable properties, with no logic of its own. Every
 * property except Type and DeviceIndex carries a DisplayExt attribute with a key and at least one
 * of the flags Set1, Set2 and Set3. Set1 gathers the status, solver, state, temperature, pressure,
 * density, operating, standard and mass fields and both CRC fields. Set2 gathers RelativeNumber,
 * Date, MeasureTime, both CRC fields and the 61 underscore-named float fields. Set3 holds
 * RelativeNumber, Date, MeasureTime, Status, the operating totals and their Error counterparts.
 */
namespace Telecom.Flowmeter.Modules.Archives.Models
{
    /// <summary>
    /// Has no access modifier, so the class is internal to its assembly, unlike the public
    /// GasUltraSonicRecordDto.
    /// </summary>
    class UzsArchiveRecordDto
    {
        /// <summary>
        /// Type and DeviceIndex have no DisplayExt attribute, so they carry no key and belong to no
        /// set.
        /// </summary>
        public ushort Type { get; set; }

        public ushort DeviceIndex { get; set; }

        /// <summary>
        /// RelativeNumber, Date and MeasureTime are the only fields flagged in all three sets, the
        /// same trio as in GasUltraSonicRecordDto.
        /// </summary>
        [DisplayExt("ParamRelativeNum", Set1 = true, Set2 = true, Set3 = true)]
        public ushort RelativeNumber { get; set; }

        /// <summary>
        /// A 64-bit status word in Set1 and Set3, twice the width of the 32-bit State below.
        /// </summary>
        [DisplayExt("ParamStatus", Set1 = true, Set3 = true)]
        public ulong Status { get; set; }

        /// <summary>
        /// A signed byte holding -128 to 127; the two byte fields after it hold 0 to 255.
        /// </summary>
        [DisplayExt("ParamTemperatureSolv", Set1 = true)]
        public sbyte TemperatureSolv { get; set; }

        [DisplayExt("ParamPowerSolv", Set1 = true)]
        public byte PowerSolver { get; set; }

        [DisplayExt("ParamPerformence", Set1 = true)]
        public byte Performence { get; set; }

        /// <summary>
        /// In Set1 here, whereas the State field of GasUltraSonicRecordDto has no set flag.
        /// </summary>
        [DisplayExt("ParamState", Set1 = true)]
        public uint State { get; set; }

        /// <summary>
        /// The value stays a raw 32-bit unsigned integer; DataType only names System.DateTime in
        /// the attribute, and this class converts nothing. MeasureTime pairs a uint with
        /// System.TimeSpan the same way.
        /// </summary>
        [DisplayExt("ParamDate", DataType = typeof(System.DateTime), Set1 = true, Set2 = true, Set3 = true)]
        public uint Date { get; set; }

        [DisplayExt("ParamMeasureTime", DataType = typeof(System.TimeSpan), Set1 = true, Set2 = true, Set3 = true)]
        public uint MeasureTime { get; set; }

        /// <summary>
        /// Temperature, Pressure and NormDensity are single-precision and in Set1 only, whereas the
        /// gas record also puts them in Set3.
        /// </summary>
        [DisplayExt("ParamTemperature", Set1 = true)]
        public float Temperature { get; set; }

        [DisplayExt("ParamPressure", Set1 = true)]
        public float Pressure { get; set; }

        [DisplayExt("ParamNormDensity", Set1 = true)]
        public float NormDensity { get; set; }

        /// <summary>
        /// The operating totals are the only volume fields in Set3; the standard and mass totals
        /// below are in Set1 only. This record has no normalized totals.
        /// </summary>
        [DisplayExt("ParamVolumeOperatingPos", Set1 = true, Set3 = true)]
        public double VolumeOperatingPos { get; set; }

        [DisplayExt("ParamVolumeOperatingNeg", Set1 = true, Set3 = true)]
        public double VolumeOperatingNeg { get; set; }

        [DisplayExt("ParamVolumeStandardPos", Set1 = true)]
        public double VolumeStandardPos { get; set; }

        [DisplayExt("ParamVolumeStandardNeg", Set1 = true)]
        public double VolumeStandardNeg { get; set; }

        [DisplayExt("ParamMassPos", Set1 = true)]
        public double MassPos { get; set; }

        [DisplayExt("ParamMassNeg", Set1 = true)]
        public double MassNeg { get; set; }

        /// <summary>
        /// The stored checksum is in Set1 and Set2, as IsValidCRC is, while in the gas record
        /// ArchiveCRC has no set flag. Nothing in this class computes or checks it.
        /// </summary>
        [DisplayExt("ParamCRC", Set1 = true, Set2 = true)]
        public uint ArchiveCRC { get; set; }

        /// <summary>
        /// The Error operating totals are in Set3 only, while in the gas record they and the other
        /// Error totals carry no set flag.
        /// </summary>
        [DisplayExt("ParamErrorVolumeOperatingPos", Set3 = true)]
        public double ErrorVolumeOperatingPos { get; set; }

        [DisplayExt("ParamErrorVolumeOperatingNeg", Set3 = true)]
        public double ErrorVolumeOperatingNeg { get; set; }

        /// <summary>
        /// From here to _1_2_dimethylbenzene come 61 float fields, all flagged Set2 only. Each key
        /// repeats its property name exactly, spelling included (for example _2_3_dimetylbutane),
        /// unlike the Param_ keys of the gas record.
        /// </summary>
        [DisplayExt("_methane", Set2 = true)]
        public float _methane { get; set; }
        [DisplayExt("_ethan", Set2 = true)]
        public float _ethan { get; set; }
        [DisplayExt("_propane", Set2 = true)]
        public float _propane { get; set; }
        [DisplayExt("_propen", Set2 = true)]
        public float _propen { get; set; }
        [DisplayExt("_isobutane", Set2 = true)]
        public float _isobutane { get; set; }
        [DisplayExt("_n_butane", Set2 = true)]
        public float _n_butane { get; set; }
        [DisplayExt("_buten_1", Set2 = true)]
        public float _buten_1 { get; set; }
        [DisplayExt("_isobutene", Set2 = true)]
        public float _isobutene { get; set; }
        [DisplayExt("_trans_buten_2", Set2 = true)]
        public float _trans_buten_2 { get; set; }
        [DisplayExt("_cis_buten_2", Set2 = true)]
        public float _cis_buten_2 { get; set; }
        [DisplayExt("_butadiene_1_3", Set2 = true)]
        public float _butadiene_1_3 { get; set; }
        [DisplayExt("_2_2_dimethylpropane", Set2 = true)]
        public float _2_2_dimethylpropane { get; set; }
        [DisplayExt("_isopentane", Set2 = true)]
        public float _isopentane { get; set; }
        [DisplayExt("_n_pentan", Set2 = true)]
        public float _n_pentan { get; set; }
        [DisplayExt("_3_methylbutene_1", Set2 = true)]
        public float _3_methylbutene_1 { get; set; }
        [DisplayExt("_penten_1", Set2 = true)]
        public float _penten_1 { get; set; }
        [DisplayExt("_2_methylbutene_1", Set2 = true)]
        public float _2_methylbutene_1 { get; set; }
        [DisplayExt("_trans_penten_2", Set2 = true)]
        public float _trans_penten_2 { get; set; }
        [DisplayExt("_cis_penten_2", Set2 = true)]
        public float _cis_penten_2 { get; set; }
        [DisplayExt("_2_methylbutene_2", Set2 = true)]
        public float _2_methylbutene_2 { get; set; }
        [DisplayExt("_cyclopentane", Set2 = true)]
        public float _cyclopentane { get; set; }
        [DisplayExt("_2_2_dimethylbutane", Set2 = true)]
        public float _2_2_dimethylbutane { get; set; }
        [DisplayExt("_2_3_dimetylbutane", Set2 = true)]
        public float _2_3_dimetylbutane { get; set; }
        [DisplayExt("_2_methylpentane", Set2 = true)]
        public float _2_methylpentane { get; set; }
        [DisplayExt("_3_methylpentane", Set2 = true)]
        public float _3_methylpentane { get; set; }
        [DisplayExt("_3_hexane", Set2 = true)]
        public float _3_hexane { get; set; }
        [DisplayExt("_methylcyclopentane", Set2 = true)]
        public float _methylcyclopentane { get; set; }
        [DisplayExt("_cyclohexane", Set2 = true)]
        public float _cyclohexane { get; set; }
        [DisplayExt("_benzene", Set2 = true)]
        public float _benzene { get; set; }

        /// <summary>
        /// This second run of 32 fields follows the same pattern after a blank line; the first run,
        /// from _methane to _benzene, has 29.
        /// </summary>
        [DisplayExt("_2_2_dimethylpentane", Set2 = true)]
        public float _2_2_dimethylpentane { get; set; }
        [DisplayExt("_2_4_dimethylpentane", Set2 = true)]
        public float _2_4_dimethylpentane { get; set; }
        [DisplayExt("_2_3_dimethylpentane", Set2 = true)]
        public float _2_3_dimethylpentane { get; set; }
        [DisplayExt("_2_methylhexane", Set2 = true)]
        public float _2_methylhexane { get; set; }
        [DisplayExt("_3_methylhexane", Set2 = true)]
        public float _3_methylhexane { get; set; }
        [DisplayExt("_1_1_dimethylcyclopentane", Set2 = true)]
        public float _1_1_dimethylcyclopentane { get; set; }
        [DisplayExt("_1_3_dimethylcyclopentane_cis", Set2 = true)]
        public float _1_3_dimethylcyclopentane_cis { get; set; }
        [DisplayExt("_1_3_dimethylcyclopentane_trans", Set2 = true)]
        public float _1_3_dimethylcyclopentane_trans { get; set; }
        [DisplayExt("_toluene", Set2 = true)]
        public float _toluene { get; set; }
        [DisplayExt("_1_1_2_trimethylcyclopentane", Set2 = true)]
        public float _1_1_2_trimethylcyclopentane { get; set; }
        [DisplayExt("_2_methylheptan", Set2 = true)]
        public float _2_methylheptan { get; set; }
        [DisplayExt("_3_4_dimethylhexane", Set2 = true)]
        public float _3_4_dimethylhexane { get; set; }
        [DisplayExt("_4_methylheptan", Set2 = true)]
        public float _4_methylheptan { get; set; }
        [DisplayExt("_3_methylheptan", Set2 = true)]
        public float _3_methylheptan { get; set; }
        [DisplayExt("_3_ethylhexane", Set2 = true)]
        public float _3_ethylhexane { get; set; }
        [DisplayExt("_1_1_dimethylcyclohexane", Set2 = true)]
        public float _1_1_dimethylcyclohexane { get; set; }
        [DisplayExt("_1_1_methylethylcyclopentane", Set2 = true)]
        public float _1_1_methylethylcyclopentane { get; set; }
        [DisplayExt("_1_2_dimethylcyclopentane_trans", Set2 = true)]
        public float _1_2_dimethylcyclopentane_trans { get; set; }
        [DisplayExt("_1_2_dimethylcyclopentane_cis", Set2 = true)]
        public float _1_2_dimethylcyclopentane_cis { get; set; }
        [DisplayExt("_n_heptane", Set2 = true)]
        public float _n_heptane { get; set; }
        [DisplayExt("_methylcyclohexane", Set2 = true)]
        public float _methylcyclohexane { get; set; }
        [DisplayExt("_1_1_3_trimethylcyclopenane", Set2 = true)]
        public float _1_1_3_trimethylcyclopenane { get; set; }
        [DisplayExt("_ethylcyclopentane", Set2 = true)]
        public float _ethylcyclopentane { get; set; }
        [DisplayExt("_2_5_dimethylhexane", Set2 = true)]
        public float _2_5_dimethylhexane { get; set; }
        [DisplayExt("_1_2_4_trimethylcyclopentane_trans_cis", Set2 = true)]
        public float _1_2_4_trimethylcyclopentane_trans_cis { get; set; }
        [DisplayExt("_1_2_methylethylcyclonepentane_cis", Set2 = true)]
        public float _1_2_methylethylcyclonepentane_cis { get; set; }
        [DisplayExt("_n_octane", Set2 = true)]
        public float _n_octane { get; set; }
        [DisplayExt("_n_propycyclopentane", Set2 = true)]
        public float _n_propycyclopentane { get; set; }
        [DisplayExt("_ethylbenzene", Set2 = true)]
        public float _ethylbenzene { get; set; }
        [DisplayExt("_1_4_dimethylbenzene", Set2 = true)]
        public float _1_4_dimethylbenzene { get; set; }
        [DisplayExt("_1_3_dimethylbenzene", Set2 = true)]
        public float _1_3_dimethylbenzene { get; set; }
        [DisplayExt("_1_2_dimethylbenzene", Set2 = true)]
        public float _1_2_dimethylbenzene { get; set; }

        /// <summary>
        /// In Set1 and Set2 like ArchiveCRC but not in Set3. It is a plain settable flag that
        /// nothing in this class derives from the checksum.
        /// </summary>
        [DisplayExt("IsValidCRC", Set1 = true, Set2 = true)]
        public bool IsValidCRC { get; set; }
    }
}
