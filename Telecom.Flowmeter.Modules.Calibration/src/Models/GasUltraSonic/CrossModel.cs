/*
 * Calibrates the hardware transmitter-receiver delays of one gas ultrasonic path. Call
 * StartCalibration first, then CalibrationProcess once per sample, then SetResult with the
 * expected time of flight, then AcceptCalibration to write both delays. CalibrationProcess reads
 * only each register's cached Value, so the caller must refresh those registers before every
 * sample. SaveToDevice reads the device's current delays, saves their raw bytes and writes zero to
 * both. SaveToDeviceCancel writes the saved bytes back. Every Modbus call gets the shared
 * _blockingObject.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Promises;
using System.Linq;
using System.Threading.Tasks;
using IModbus = Telecom.Flowmeter.Services.Modbus.IModbus;

namespace Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic
{
    class CrossModel : BindableBase
    {
        public string Header { get; private set; }

        public IPath Path { get; private set; }

        public RegisterModel RegisterTimeAB { get; private set; }

        public RegisterModel RegisterTimeBA { get; private set; }

        public RegisterModel RegisterTimeHwDelayAB { get; private set; }

        public RegisterModel RegisterTimeHwDelayBA { get; private set; }

        /// <summary>
        /// The sample lists are null until StartCalibration runs, so CalibrationProcess throws
        /// NullReferenceException if it is called first.
        /// </summary>
        private List<double> _averageTimeAB;

        private List<double> _averageTimeBA;

        // Значение задержки передатчика-приемника
        private double _TimeHwDelayAB;
        private double _TimeHwDelayBA;

        private IModbus _modbusService;

        private object _blockingObject;

        /// <summary>
        /// The raw delay bytes are set by SaveToDevice only after both reads succeed.
        /// SaveToDeviceCancel writes them back.
        /// </summary>
        private byte[] _backupTimeHwDelayABValue;

        private byte[] _backupTimeHwDelayBAValue;

        public CrossModel(IModbus modbusService, IPath path, object blockingObject)
        {
            Path = path;
            Header = string.Format(Resources.ResultsCalibration, Path.Number);
            _blockingObject = blockingObject;
            _modbusService = modbusService;

            RegisterTimeAB = _modbusService.GetRegisterByCode(RegisterCodeEnum.CrossTimeAB, Path.Code);
            RegisterTimeBA = _modbusService.GetRegisterByCode(RegisterCodeEnum.CrossTimeBA, Path.Code);
            RegisterTimeHwDelayAB = _modbusService.GetRegisterByCode(RegisterCodeEnum.CrossTimeHwDelayAB, Path.Code);
            RegisterTimeHwDelayBA = _modbusService.GetRegisterByCode(RegisterCodeEnum.CrossTimeHwDelayBA, Path.Code);

            // The constructor throws if any of the four registers is missing for this path code,
            // so all four are non-null afterwards.
            if (RegisterTimeAB == null || RegisterTimeBA == null)
            {
                throw new NullReferenceException(
                       String.Format(Resources.RegistersNotFound, "CrossTimeAB", "CrossTimeBA", path.Number));
            }

            if (RegisterTimeHwDelayAB == null || RegisterTimeHwDelayBA == null)
            {
                throw new NullReferenceException(
                  String.Format(Resources.RegistersNotFound, "CrossTimeHwDelayAB", "CrossTimeHwDelayBA", path.Number));
            }
        }

        public double TimeHwDelayAB
        {
            get
            {
                return _TimeHwDelayAB;
            }
            set
            {
                this.SetProperty(ref this._TimeHwDelayAB, value);
            }
        }

        public double TimeHwDelayBA
        {
            get
            {
                return _TimeHwDelayBA;
            }
            set
            {
                this.SetProperty(ref this._TimeHwDelayBA, value);
            }
        }

        public void StartCalibration()
        {
            _averageTimeAB = new List<double>();
            _averageTimeBA = new List<double>();
        }

        public void CalibrationProcess()
        {
            // Each call adds one sample per direction from the cached register bytes, converted to
            // double, so both lists stay the same length.
            _averageTimeAB.Add(RegisterTimeAB.Value.Convert<double>());
            _averageTimeBA.Add(RegisterTimeBA.Value.Convert<double>());
        }

        public void SetResult(double calculateTime)
        {
            // LINQ Average throws InvalidOperationException on an empty list, so at least one
            // CalibrationProcess must come first. Example: AB samples 100100 and 100200 average to
            // 100150; with calculateTime 100000 the AB delay is 150.
            var averageTimeAB = _averageTimeAB.Average();
            var averageTimeBA = _averageTimeBA.Average();

            var timeHwDelayAB = averageTimeAB - calculateTime;
            var timeHwDelayBA = averageTimeBA - calculateTime;

            TimeHwDelayAB = timeHwDelayAB;
            TimeHwDelayBA = timeHwDelayBA;
        }

        public bool AcceptCalibration()
        {
            if (RegisterTimeHwDelayAB != null)
            {
                // The delay is narrowed to float before it is converted to bytes. The first failed
                // write rethrows its inner exception, so AB can end up written while BA is not.
                var promise3 = _modbusService.WriteRegister(RegisterTimeHwDelayAB, ((float)TimeHwDelayAB).Convert(), true, _blockingObject);
                if (!promise3.IsSuccess)
                {
                    throw promise3.InnerException;
                }
            }

            if (RegisterTimeHwDelayBA != null)
            {
                var promise4 = _modbusService.WriteRegister(RegisterTimeHwDelayBA, ((float)TimeHwDelayBA).Convert(), true, _blockingObject);
                if (!promise4.IsSuccess)
                {
                    throw promise4.InnerException;
                }
            }

            // True is returned only when neither write threw.
            return true;
        }

        public async Task SaveToDevice()
        {
            BasePromise promise = null;
            // Both reads must succeed before the backup is taken, so the backup holds the device's
            // values and not stale cached bytes.
            await Task.Run(async () =>
            {
                promise = await _modbusService.ReadHoldingRegisterAsync(RegisterTimeHwDelayAB, _blockingObject);
                if (!promise.IsSuccess)
                {
                    throw promise.InnerException;
                }
                promise = await _modbusService.ReadHoldingRegisterAsync(RegisterTimeHwDelayBA, _blockingObject);
                if (!promise.IsSuccess)
                {
                    throw promise.InnerException;
                }

                _backupTimeHwDelayABValue = RegisterTimeHwDelayAB.Value;
                _backupTimeHwDelayBAValue = RegisterTimeHwDelayBA.Value;
                // If the AB zero write succeeds and the BA write fails, AB stays zero while both
                // backups are already saved for SaveToDeviceCancel.
                promise = await _modbusService.WriteRegisterAsync(RegisterTimeHwDelayAB, ((float)0).Convert(), true, _blockingObject);
                if (!promise.IsSuccess)
                {
                    throw promise.InnerException;
                }


                promise = await _modbusService.WriteRegisterAsync(RegisterTimeHwDelayBA, ((float)0).Convert(), true, _blockingObject);
                if (!promise.IsSuccess)
                {
                    throw promise.InnerException;
                }
            });
        }

        public async Task SaveToDeviceCancel()
        {
            // Restores AB first, then BA, and stops at the first failed write.
            var promise = await _modbusService.WriteRegisterAsync(RegisterTimeHwDelayAB, _backupTimeHwDelayABValue, true, _blockingObject);
            if (!promise.IsSuccess)
            {
                throw promise.InnerException;
            }

            var promise2 = await _modbusService.WriteRegisterAsync(RegisterTimeHwDelayBA, _backupTimeHwDelayBAValue, true, _blockingObject);
            if (!promise2.IsSuccess)
            {
                throw promise2.InnerException;
            }
        }
    }
}
