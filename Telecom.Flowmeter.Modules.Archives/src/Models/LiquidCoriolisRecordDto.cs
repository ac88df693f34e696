/*
 * Holds one LiquidCoriolis archive record as settable properties with no logic. Each DisplayExt
 * attribute gives only a key, plus a DataType for Date and MeasureTime; none sets Set1, Set2 or
 * Set3. MassFlow is the one field absent from both the gas and Uzs records.
 */
namespace Telecom.Flowmeter.Modules.Archives.Models
{
    /// <summary>
    /// Has no access modifier, so the class is internal to its assembly.
    /// </summary>
    class LiquidCoriolisRecordDto
    {
        public ushort Type { get; set; }

        public ushort DeviceIndex { get; set; }

        [DisplayExt("ParamRelativeNum")]
        public ushort RelativeNumber { get; set; }

        [DisplayExt("ParamStatus")]
        public ulong Status { get; set; }

        [DisplayExt("ParamDate", DataType = typeof(System.DateTime))]
        public uint Date { get; set; }

        [DisplayExt("ParamMeasureTime", DataType = typeof(System.TimeSpan))]
        public uint MeasureTime { get; set; }

        /// <summary>
        /// Temperature, Pressure, NormDensity and MassFlow are single-precision; the six totals
        /// below are double-precision.
        /// </summary>
        [DisplayExt("ParamTemperature")]
        public float Temperature { get; set; }

        [DisplayExt("ParamPressure")]
        public float Pressure { get; set; }

        [DisplayExt("ParamNormDensity")]
        public float NormDensity { get; set; }

        [DisplayExt("ParamMassFlow")]
        public float MassFlow { get; set; }

        [DisplayExt("ParamVolumeOperatingPos")]
        public double VolumeOperatingPos { get; set; }

        [DisplayExt("ParamVolumeOperatingNeg")]
        public double VolumeOperatingNeg { get; set; }

        [DisplayExt("ParamVolumeNormalizedPos")]
        public double VolumeNormalizedPos { get; set; }

        [DisplayExt("ParamVolumeNormalizedNeg")]
        public double VolumeNormalizedNeg { get; set; }

        [DisplayExt("ParamMassPos")]
        public double MassPos { get; set; }

        [DisplayExt("ParamMassNeg")]
        public double MassNeg { get; set; }
    }
}
