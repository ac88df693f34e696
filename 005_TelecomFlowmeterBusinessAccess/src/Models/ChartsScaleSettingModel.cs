using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Настройка масштаба графика.
    /// </summary>
    public class ChartsScaleSettingModel : BaseModel
    {
        private ChartTypeEnum _ChartType;
        public ChartTypeEnum ChartType
        {
            get { return _ChartType; }
            set { SetProperty(ref _ChartType, value); }
        }

        private bool? _IsAutoScale;
        public bool? IsAutoScale
        {
            get { return _IsAutoScale; }
            set { SetProperty(ref _IsAutoScale, value); }
        }

        private bool? _IsAbsolute;
        public bool? IsAbsolute
        {
            get { return _IsAbsolute; }
            set { SetProperty(ref _IsAbsolute, value); }
        }

        private byte[] _CustomProperty;
        public byte[] CustomProperty
        {
            get { return _CustomProperty; }
            set { SetProperty(ref _CustomProperty, value); }
        }

        public ChartsScaleSettingModel() { }

        /// <summary>
        /// Настройка для графика указанного типа.
        /// </summary>
        public ChartsScaleSettingModel(ChartTypeEnum chartType)
        {
            ChartType = chartType;
        }
    }
}
