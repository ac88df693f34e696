/*
 * Holds the outcome of one calibration run for display and decides pass or fail in its
 * constructor. A run passes when the absolute mean is within the mean limit and the variance is
 * within the variance limit, with both bounds inclusive. Every property has a private setter that
 * goes through SetProperty, so values are fixed at construction and bound views receive change
 * notifications.
 */
using Prism.Mvvm;
using System;

namespace Telecom.Flowmeter.Modules.ZeroSetting.Models
{
    /// <summary>
    /// Модель представления результата полинга.
    /// </summary>
    internal class CalibrationResultModel : BindableBase
    {
        #region Private fields

        private string _Name;
        private double _Avg;
        private double _AvgLim;
        private double _Disp;
        private double _DispLim;
        private bool _Result;

        #endregion

        #region Public constructor

        public CalibrationResultModel(string name, double avg, double avgLim, double disp, double dispLim)
        {
            Name = name;
            Avg = avg;
            AvgLim = avgLim;
            Disp = disp;
            DispLim = dispLim;
            // This must come after the assignments above, because it reads the properties they
            // set. Example: avg -0.3 with limit 0.5 and disp 0.02 with limit 0.02 passes, because
            // 0.3 ≤ 0.5 and 0.02 ≤ 0.02. An avg of 0.6 would fail.
            Result = Math.Abs(Avg) <= AvgLim && Disp <= DispLim;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Отображаемое имя калибруемого свойства.
        /// </summary>
        public string Name
        {
            get => _Name;
            private set => SetProperty(ref _Name, value);
        }

        /// <summary>
        /// Среднее значение по показаниям измеряемого параметра.
        /// </summary>
        public double Avg
        {
            get => _Avg;
            private set => SetProperty(ref _Avg, value);
        }

        /// <summary>
        /// Дисперсия результата измерений.
        /// </summary>
        public double Disp
        {
            get => _Disp;
            private set => SetProperty(ref _Disp, value);
        }

        /// <summary>
        /// Порогое значение среднего.
        /// </summary>
        public double AvgLim
        {
            get => _AvgLim;
            private set => SetProperty(ref _AvgLim, value);
        }

        /// <summary>
        /// Пороговое значение дисперсии.
        /// </summary>
        public double DispLim
        {
            get => _DispLim;
            private set => SetProperty(ref _DispLim, value);
        }

        /// <summary>
        /// Результат калибровки.
        /// </summary>
        public bool Result
        {
            get => _Result;
            private set => SetProperty(ref _Result, value);
        }

        #endregion
    }
}
