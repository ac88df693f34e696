/*
 * Holds the scale settings of one chart type as a bindable model: the chart type, the auto-scale
 * and absolute flags, an opaque byte payload, the register's value limits, and the axis range and
 * step. Every setter goes through SetProperty, which stores the value and raises PropertyChanged
 * only when it differs from the old one, so bound views refresh only on real changes.
 */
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

        private bool _IsAutoScale;
        public bool IsAutoScale
        {
            get { return _IsAutoScale; }
            set { SetProperty(ref _IsAutoScale, value); }
        }

        private bool _IsAbsolute;
        public bool IsAbsolute
        {
            get { return _IsAbsolute; }
            set { SetProperty(ref _IsAbsolute, value); }
        }

        /// <summary>
        /// SetProperty compares arrays by reference, so assigning a new array raises
        /// PropertyChanged even when its bytes are equal, while changing bytes in place raises
        /// nothing.
        /// </summary>
        private byte[] _CustomProperty;
        public byte[] CustomProperty
        {
            get { return _CustomProperty; }
            set { SetProperty(ref _CustomProperty, value); }
        }

        private double _MinValue;
        /// <summary>
        /// Нижняя граница значений (из пределов регистра).
        /// </summary>
        public double MinValue
        {
            get { return _MinValue; }
            set { SetProperty(ref _MinValue, value); }
        }

        private double _MaxValue;
        /// <summary>
        /// Верхняя граница значений (из пределов регистра).
        /// </summary>
        public double MaxValue
        {
            get { return _MaxValue; }
            set { SetProperty(ref _MaxValue, value); }
        }

        /// <summary>
        /// A new model starts with every double at 0, not NaN, so the axis range and step read as a
        /// fixed 0..0 scale until a caller sets them.
        /// </summary>
        private double _AxisXMinValue;
        /// <summary>
        /// Начало шкалы графика; NaN - автомасштаб.
        /// </summary>
        public double AxisXMinValue
        {
            get { return _AxisXMinValue; }
            set { SetProperty(ref _AxisXMinValue, value); }
        }

        private double _AxisXMaxValue;
        /// <summary>
        /// Конец шкалы графика; NaN - автомасштаб.
        /// </summary>
        public double AxisXMaxValue
        {
            get { return _AxisXMaxValue; }
            set { SetProperty(ref _AxisXMaxValue, value); }
        }

        private double _Step;
        /// <summary>
        /// Шаг шкалы графика; NaN - автомасштаб.
        /// </summary>
        public double Step
        {
            get { return _Step; }
            set { SetProperty(ref _Step, value); }
        }

        public ChartsScaleSettingModel() { }

        /// <summary>
        /// Настройка для графика указанного типа.
        /// </summary>
        public ChartsScaleSettingModel(ChartTypeEnum chartType)
        {
            // The default constructor instead leaves ChartType at the enum's zero value.
            ChartType = chartType;
        }
    }
}
