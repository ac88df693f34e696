using System;
using Telecom.Flowmeter.Modules.Archives.Properties;

namespace Telecom.Flowmeter.Modules.Archives.Models
{
    /// <summary>
    /// Archive record of a gas Pitot-tube meter. Every DisplayExt key here must exist in Resources,
    /// because the attribute throws when it cannot find its label. Date and MeasureTime stay raw
    /// UInt32 values; their DataType only names the type they are meant to be shown as.
    /// </summary>
    public class GasPitotRecordDto
    {
        /// <summary>
        /// Type and DeviceIndex carry no DisplayExt tag, so they get no label from it.
        /// </summary>
        public UInt16 Type { get; set; }
        public UInt16 DeviceIndex { get; set; }

        /// <summary>
        /// относительный номер записи
        /// </summary>
        [DisplayExt("ParamRelativeNum")]
        public UInt16 RelativeNumber { get; set; }

        /// <summary>
        /// состояние
        /// </summary>
        [DisplayExt("ParamStatus")]
        public UInt64 Status { get; set; }

        /// <summary>
        /// дата и время записи
        /// </summary>
        [DisplayExt("ParamDate", DataType = typeof(DateTime))]
        public UInt32 Date { get; set; }

        /// <summary>
        /// время измерения
        /// </summary>
        [DisplayExt("ParamMeasureTime", DataType = typeof(TimeSpan))]
        public UInt32 MeasureTime { get; set; }

        /// <summary>
        /// температура
        /// </summary>
        [DisplayExt("ParamTemperature")]
        public float Temperature { get; set; }

        /// <summary>
        /// давление
        /// </summary>
        [DisplayExt("ParamPressure")]
        public float Pressure { get; set; }
        /// <summary>
        /// дифференциальное давление
        /// </summary>
        [DisplayExt("ParamDifPressure")]
        public float DifPressure { get; set; }

        /// <summary>
        /// плотность газа
        /// </summary>
        [DisplayExt("ParamNormDensity")]
        public float NormDensity { get; set; }

        /// <summary>
        /// объёмный расход при рабочих условиях в прямом направлении
        /// </summary>
        [DisplayExt("ParamVolumeOperatingPos")]
        public double VolumeOperatingPos { get; set; }

        /// <summary>
        /// объёмный расход при рабочих условиях в обратном направлении
        /// </summary>
        [DisplayExt("ParamVolumeOperatingNeg")]
        public double VolumeOperatingNeg { get; set; }

        /// <summary>
        /// объёмный расход приведенный к норм.усл. в прямом направлении
        /// </summary>
        [DisplayExt("ParamVolumeNormalizedPos")]
        public double VolumeNormalizedPos { get; set; }

        /// <summary>
        /// объёмный расход приведенный к норм.усл. в обратном направлении
        /// </summary>
        [DisplayExt("ParamVolumeNormalizedNeg")]
        public double VolumeNormalizedNeg { get; set; }
        /// <summary>
        /// массовый расход в прямом направлении
        /// </summary>
        [DisplayExt("ParamMassPos")]
        public double MassPos { get; set; }
        /// <summary>
        /// массовый расход в обратном направлении
        /// </summary>
        [DisplayExt("ParamMassNeg")]
        public double MassNeg { get; set; }

        /// <summary>
        /// Скорость горячей системы
        /// </summary>
        [DisplayExt("ParamVoG")]
        public float ParamVoG { get; set; }
        /// <summary>
        /// Cкорость холодной системы
        /// </summary>
        [DisplayExt("ParamVoS")]
        public float ParamVoS { get; set; }
        /// <summary>
        /// The measurement-error fields below take their labels from the ParamError keys; each
        /// pairs by name with the volume or mass value above.
        /// </summary>
        [DisplayExt("ParamErrorVolumeOperatingPos")]
        public double ErrorVolumeOperatingPos { get; set; }

        [DisplayExt("ParamErrorVolumeOperatingNeg")]
        public double ErrorVolumeOperatingNeg { get; set; }

        [DisplayExt("ParamErrorVolumeNormalizedPos")]
        public double ErrorVolumeNormalizedPos { get; set; }

        [DisplayExt("ParamErrorVolumeNormalizedNeg")]
        public double ErrorVolumeNormalizedNeg { get; set; }

        [DisplayExt("ParamErrorMassPos")]
        public double ErrorMassPos { get; set; }

        [DisplayExt("ParamErrorMassNeg")]
        public double ErrorMassNeg { get; set; }
    }
}
