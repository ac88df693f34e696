/*
 * Collects repeated readings of one register for a calibration run and reduces them to a mean and
 * a population variance, reported with limits read once from two other registers. The caller must
 * call Begin, then RequestAsync as often as needed, then End. Only after End do Average,
 * Dispersion and Result answer, and each one caches its first computed value. Errors during a
 * request, including calls outside the Begin–End window, are logged rather than thrown, so a
 * failed read simply adds no sample.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Modules.Calibration.Models.LiquidCoriolis;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using NLog;

namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure
{
    internal class PollingProcess : IPollingProcess
    {

        private RegisterModel _register;
        private List<double> _averageData;
        private bool _isStart = false;
        private bool _isEnd = false;
        private double? _Average;
        private double? _Dispersion;
        private ILogger _logger;
        private CalibrationResultModel _Result;

        public PollingProcess(RegisterModel register, RegisterModel registerAvgLim, RegisterModel registerDispLim, ILogger logger)
        {
            // All four arguments are required; any null fails with an ArgumentNullException that
            // names no parameter.
            if (register == null || logger == null || registerAvgLim == null || registerDispLim == null)
                throw new ArgumentNullException();

            _logger = logger;
            _register = register;
            // The limits come from whatever Value the limit registers hold at construction; they
            // are converted once and not re-read during polling.
            AvgLimit = registerAvgLim.Value.Convert<double>(registerAvgLim.RegisterSystemType);
            DispLimit = registerDispLim.Value.Convert<double>(registerDispLim.RegisterSystemType);
        }

        public CalibrationResultModel Result
        {
            get
            {
                // Reading Result before End throws, even if samples have already been gathered.
                if (!_isEnd)
                    throw new ArgumentNullException();

                return _Result ?? (_Result = GetResult());
            }
        }

        private double AvgLimit { get; set; }
        private double DispLimit { get; set; }

        public double Average
        {
            get
            {
                if (!_isEnd)
                    throw new ArgumentNullException();

                // Enumerable.Average throws InvalidOperationException when no sample was
                // collected, for example when every read failed. Once computed, the mean stays in
                // _Average.
                return _Average ?? (_Average = _averageData.Average()).Value;
            }
        }

        public double Dispersion
        {
            get
            {
                if (!_isEnd)
                    throw new ArgumentNullException();
                // This is the population variance around Average. For samples 1, 2 and 3 the mean
                // is 2, the squared deviations are 1, 0 and 1, and the result is 2/3.
                return _Dispersion ?? (_Dispersion = _averageData.Select(e => Math.Pow(e - Average, 2)).Average()).Value;
            }
        }

        private CalibrationResultModel GetResult()
        {
            return new CalibrationResultModel(GetCalibrationName(), Average, AvgLimit, Dispersion, DispLimit);
        }

        private string GetCalibrationName()
        {
            // Maps the polled register's code to a display title. Any code not listed reaches the
            // throw below, which then surfaces when Result is first read.
            switch (_register.RegisterCode.Code)
            {
                case RegisterCodeEnum.FlowRateMass:
                    {
                        return Resources.FlowRateMassTitle;
                    }
                case RegisterCodeEnum.Density:
                    {
                        return Resources.DensityTitle;
                    }
                case RegisterCodeEnum.Temperature:
                    {
                        return Resources.TemperatureTitle;
                    }
                case RegisterCodeEnum.ResonantFrequency:
                    {
                        return Resources.ResonantFrequencyTitle;
                    }
                case RegisterCodeEnum.PhaseDifference:
                    {
                        return Resources.PhaseDifferenceTitle;
                    }
                case RegisterCodeEnum.DetectCoilVoltage1:
                    {
                        return Resources.DetectCoil1VoltageTitle;
                    }
                case RegisterCodeEnum.DetectCoilVoltage2:
                    {
                        return Resources.DetectCoil2VoltageTitle;
                    }
                case RegisterCodeEnum.DriveCoilCurrent:
                    {
                        return Resources.DriveCoilCurrentTitle;
                    }
                case RegisterCodeEnum.Quality:
                    {
                        return Resources.QualityTitle;
                    }
            }

            throw new Exception();
        }

        /// <summary>
        /// Only drops the references held here; it does not close or reset the register.
        /// </summary>
        public void Dispose()
        {
            _logger = null;
            _register = null;
            _averageData = null;
        }

        public async Task RequestAsync(object monopolyObject)
        {
            try
            {
                if (!_isStart)
                    throw new Exception("Процесс ещё не запущен.");

                // _isEnd is never cleared, so after End every later request is rejected even if
                // Begin is called again.
                if (_isEnd)
                    throw new Exception("Процесс остановлен.");

                await _register.ReadAsync(monopolyObject);

                // The register is read first, and its updated Value is then converted with its
                // system type into one sample.
                _averageData.Add(_register.Value.Convert<double>(_register.RegisterSystemType));
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        public void Begin()
        {
            // A fresh list is created on each Begin, so earlier samples are discarded.
            _averageData = new List<double>();
            _isStart = true;
        }

        public void End()
        {
            _isStart = false;
            _isEnd = true;
        }
    }
}
