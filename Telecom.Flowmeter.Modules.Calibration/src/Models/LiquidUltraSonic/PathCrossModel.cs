/*
 * Calibrates the transmitter-receiver delays of one liquid ultrasonic path. Each
 * CalibrationProcess reads the two transit-time registers from the device and adds one sample per
 * direction. SetResult averages the samples, subtracts the expected time T given at construction,
 * and throws the samples away so a new round starts empty. AcceptCalibration writes both delays to
 * the device as floats. The sample lists are created on the first sample, so no separate start
 * call is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Prism.Mvvm;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using IModbus = Telecom.Flowmeter.Services.Modbus.IModbus;

namespace Telecom.Flowmeter.Modules.Calibration.Models.LiquidUltraSonic
{
    /// <summary>
    /// Модель просвечивания для калибровки 1500
    /// </summary>
    class PathCrossModel : BindableBase
    {
        #region Fields

        /// <summary>
        /// The sample lists are null between rounds: the first CalibrationProcess creates them and
        /// SetResult drops them.
        /// </summary>
        private List<double> _averageTimeAB;

        private List<double> _averageTimeBA;

        // Значение задержки передатчика-приемника
        private double _TimeHwDelayAB;
        private double _TimeHwDelayBA;

        private readonly IModbus _modbusService;

        private readonly IPath _path;

        private readonly object _blockingObject;
        private double _T;
        private double _SpeedOfSound;
        #endregion
        #region Ctor
        public PathCrossModel(IModbus modbusService, IPath path, double t, double speedOfSound, object blockingObject)
        {

            _modbusService = modbusService;
            _path = path;
            _blockingObject = blockingObject;
            // T is the expected transit time that SetResult subtracts from each average.
            T = t;
            SpeedOfSound = speedOfSound;
            RegisterTimeAB = _modbusService.GetRegisterByCode(RegisterCodeEnum.CrossTimeAB, _path.Code);
            RegisterTimeBA = _modbusService.GetRegisterByCode(RegisterCodeEnum.CrossTimeBA, _path.Code);
            RegisterTimeHwDelayAB = _modbusService.GetRegisterByCode(RegisterCodeEnum.CrossTimeHwDelayAB, _path.Code);
            RegisterTimeHwDelayBA = _modbusService.GetRegisterByCode(RegisterCodeEnum.CrossTimeHwDelayBA, _path.Code);

            // The constructor fails fast when a register is missing for the path code, so after
            // construction all four are non-null.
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
        #endregion


        #region Public Methods
        /// <summary>
        /// Режим калибровки
        /// </summary>
        public void CalibrationProcess()
        {
            try
            {
                if (_averageTimeAB == null)
                {
                    _averageTimeAB = new List<double>();
                }
                if (_averageTimeBA == null)
                {
                    _averageTimeBA = new List<double>();
                }

                // Both reads happen before either sample is added, so a failed read adds nothing
                // and the two lists keep the same length.
                RegisterTimeAB.Read(_blockingObject);
                RegisterTimeBA.Read(_blockingObject);

                // Расчет усредненных данных
                _averageTimeAB.Add(RegisterTimeAB.Value.Convert<double>());

                _averageTimeBA.Add(RegisterTimeBA.Value.Convert<double>());

            }
            catch (Exception e)
            {

                throw e;
            }
        }

        public void SetResult()
        {
            // This throws NullReferenceException if no sample was taken since the last SetResult.
            // Example: AB samples 2050 and 2070 average to 2060; with T 2000 the AB delay is 60.
            TimeHwDelayAB = _averageTimeAB.Average() - _T;
            TimeHwDelayBA = _averageTimeBA.Average() - _T;

            // Clearing and then nulling makes the next CalibrationProcess start a new round.
            _averageTimeBA.Clear();
            _averageTimeAB.Clear();

            _averageTimeBA = null;
            _averageTimeAB = null;
        }

        public bool AcceptCalibration()
        {
            // The values returned by WriteRegister are not checked here, so true only means both
            // writes were issued.
            if (RegisterTimeHwDelayAB != null && RegisterTimeHwDelayBA != null)
            {
                // Convert.ToSingle narrows the double delay to float before it is converted to
                // register bytes.
                _modbusService.WriteRegister(RegisterTimeHwDelayAB, System.Convert.ToSingle(TimeHwDelayAB).Convert(), true, _blockingObject);
                _modbusService.WriteRegister(RegisterTimeHwDelayBA, System.Convert.ToSingle(TimeHwDelayBA).Convert(), true, _blockingObject);
                return true;
            }

            return false;

        }
        #endregion
        #region Public Properties

        public string DisplayName
        {
            get
            {
                return _path.Name;
            }
        }

        /// <summary>
        /// Регистр считывания значения времени интегратора от А к В
        /// </summary>
        public RegisterModel RegisterTimeAB { get; private set; }

        /// <summary>
        /// Регистр считывания значения времени интегратора от В к А
        /// </summary>
        public RegisterModel RegisterTimeBA { get; private set; }

        /// <summary>
        /// Регистр считывания значения задержки передатчика-приемника в направлении А к В
        /// </summary>
        public RegisterModel RegisterTimeHwDelayAB { get; private set; }

        /// <summary>
        /// Регистр считывания значения задержки передатчика-приемника в направлении В к А
        /// </summary>
        public RegisterModel RegisterTimeHwDelayBA { get; private set; }

        /// <summary>
        /// Значение задержки передатчика-приемника в направлении А к В
        /// </summary>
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

        /// <summary>
        /// Значение задержки передатчика-приемника в направлении В к А
        /// </summary>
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

        #endregion

        /// <summary>
        /// Setting T after construction changes what the next SetResult subtracts.
        /// </summary>
        public double T
        {
            get
            {
                return _T;
            }
            set
            {
                this.SetProperty(ref _T, value);
            }
        }

        public double SpeedOfSound
        {
            get
            {
                return _SpeedOfSound;
            }
            set
            {
                this.SetProperty(ref _SpeedOfSound, value);
            }
        }
    }
}
