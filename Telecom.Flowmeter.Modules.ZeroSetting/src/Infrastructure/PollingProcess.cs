/*
 * Collects repeated readings of one device register during a calibration run and reduces them to a
 * mean and a population variance, which are checked against two limit registers. Begin must come
 * first: it creates the sample list and enables RequestAsync, which reads the register using the
 * given lock object and appends its value converted to double. End closes the run, after which
 * further requests throw and Average, Dispersion and Result become readable. Each statistic is
 * computed on first access and cached in a nullable field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Modules.ZeroSetting.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.ZeroSetting.Infrastructure
{
    /// <summary>
    /// Процесс калибровки.
    /// </summary>
    internal class PollingProcess : IPollingProcess
    {
        #region Private fields

        /// <summary>
        /// Регистр, значение которого измеряется в рамках этого процесса.
        /// </summary>
        private RegisterModel _register;

        /// <summary>
        /// Массив данных накопленных в рамках процесса.
        /// </summary>
        private List<double> _averageData;

        /// <summary>
        /// Старт.
        /// </summary>
        private bool _isStart;

        /// <summary>
        /// Приём отправки данных остановлен.
        /// </summary>
        private bool _isEnd;

        /// <summary>
        /// Среднее значение.
        /// </summary>
        private double? _Average;

        /// <summary>
        /// Дисперсия.
        /// </summary>
        private double? _Dispersion;

        /// <summary>
        /// Результат работы процесса калибровки.
        /// </summary>
        private CalibrationResultModel _Result;

        #endregion

        #region Public constructor

        /// <summary>
        /// All three registers are required. The two limits are converted to double once here, so
        /// they keep the register values as they were at construction.
        /// </summary>
        public PollingProcess(RegisterModel register, RegisterModel registerAvgLim, RegisterModel registerDispLim)
        {
            if (register == null || registerAvgLim == null || registerDispLim == null)
                throw new ArgumentNullException();

            _register = register;
            AvgLimit = ModbusConverter.Convert<double>(registerAvgLim.Value, registerAvgLim.RegisterSystemType);
            DispLimit = ModbusConverter.Convert<double>(registerDispLim.Value, registerDispLim.RegisterSystemType);
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Пороговое значение среднего.
        /// </summary>
        private double AvgLimit { get; set; }

        /// <summary>
        /// Пороговое значение дисперсии.
        /// </summary>
        private double DispLimit { get; set; }

        #endregion

        #region Public properties

        /// <summary>
        /// Результат калибровки.
        /// </summary>
        public CalibrationResultModel Result
        {
            get
            {
                // Reading before End throws, so a result is never built from a run that is still
                // collecting samples.
                if (!_isEnd)
                    throw new ArgumentNullException();

                if (_Result == null)
                    _Result = GetResult();

                return _Result;
            }
        }

        /// <summary>
        /// Дисперсия.
        /// </summary>
        public double Dispersion
        {
            get
            {
                if (!_isEnd)
                    throw new ArgumentNullException();

                // Population variance is the mean squared deviation from Average, divided by n
                // rather than n-1. Example: samples 1, 2 and 3 give a mean of 2 and (1+0+1)/3 ≈
                // 0.667.
                if (_Dispersion == null)
                    _Dispersion = _averageData.Select(e => Math.Pow(e - Average, 2)).Average();

                return _Dispersion.Value;
            }
        }

        /// <summary>
        /// Среднее значение.
        /// </summary>
        public double Average
        {
            get
            {
                if (!_isEnd)
                    throw new ArgumentNullException();

                // Enumerable.Average throws InvalidOperationException if no reading was added
                // between Begin and End.
                if (_Average == null)
                    _Average = _averageData.Average();

                return _Average.Value;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Получение результатов калибровки.
        /// </summary>
        private CalibrationResultModel GetResult()
        {
            // Reading Average and Dispersion here fills their caches. The pass or fail decision
            // itself is made inside CalibrationResultModel.
            return new CalibrationResultModel(GetCalibrationName(), Average, AvgLimit, Dispersion, DispLimit);
        }

        /// <summary>
        /// Получение отображаемого имени калибруемого свойства.
        /// </summary>
        private string GetCalibrationName()
        {
            // Only these nine register codes have a display title. Any other code makes this
            // method throw, so the Result getter throws as well.
            switch (_register.RegisterCode.Code)
            {
                case RegisterCodeEnum.FlowRateMass:
                    return Properties.Resources.FlowRateMassTitle;
                case RegisterCodeEnum.Density:
                    return Properties.Resources.DensityTitle;
                case RegisterCodeEnum.Temperature:
                    return Properties.Resources.TemperatureTitle;
                case RegisterCodeEnum.ResonantFrequency:
                    return Properties.Resources.ResonantFrequencyTitle;
                case RegisterCodeEnum.PhaseDifference:
                    return Properties.Resources.PhaseDifferenceTitle;
                case RegisterCodeEnum.DetectCoilVoltage1:
                    return Properties.Resources.DetectCoil1VoltageTitle;
                case RegisterCodeEnum.DetectCoilVoltage2:
                    return Properties.Resources.DetectCoil2VoltageTitle;
                case RegisterCodeEnum.DriveCoilCurrent:
                    return Properties.Resources.DriveCoilCurrentTitle;
                case RegisterCodeEnum.Quality:
                    return Properties.Resources.QualityTitle;

                default:
                    throw new Exception();
            }
        }

        #endregion

        #region Public methods

        public void Dispose()
        {
            // Statistics already cached are still returned after this. Ones not yet computed, and
            // any further request, depend on the fields cleared here.
            _register = null;
            _averageData = null;
        }

        public void End()
        {
            // _isEnd is never reset, so even after a new Begin, RequestAsync keeps rejecting calls
            // and one instance serves a single run.
            _isStart = false;
            _isEnd = true;
        }

        public void Begin()
        {
            // A new list is created on each Begin, which discards any earlier samples.
            _averageData = new List<double>();

            _isStart = true;
        }

        public async Task RequestAsync(object monopolyObject)
        {
            if (!_isStart)
                throw new Exception("Процесс ещё не запущен.");

            if (_isEnd)
                throw new Exception("Процесс остановлен.");

            // The sample is taken from _register.Value, so it must be read only after this await
            // completes.
            await _register.ReadAsync(monopolyObject);

            _averageData.Add(ModbusConverter.Convert<double>(_register.Value, _register.RegisterSystemType));
        }

        #endregion
    }
}
