/*
 * Holds the length register of one liquid ultrasonic path, wrapped in a WrapperRegister for
 * editing. SaveToDeviceExecute writes the edited value to the device and then keeps it as Lenght.
 * GetT uses Lenght to give the expected time of flight for a sound speed. Write errors are logged
 * and not passed to the caller.
 */
using System;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Prism.Mvvm;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using NLog;
using System.Runtime.CompilerServices;

namespace Telecom.Flowmeter.Modules.Calibration.Models.LiquidUltraSonic
{
    public class PathLengthModel : BindableBase
    {
        #region Fields

        private WrapperRegister _LenghtW;

        private IPath _Path;
        private readonly IModbus _modbusService;
        private NLog.ILogger _logger;
        private readonly object _blockingObject;

        #endregion

        #region Ctor

        public PathLengthModel(IPath path, IModbus modbusService, NLog.ILogger logger, object blockingObject = null)
        {
            _blockingObject = blockingObject;
            Path = path;
            _modbusService = modbusService;
            _logger = logger;

            LenghtW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.Lenght, Path.Code));
        }

        #endregion
        #region Public Properties

        public WrapperRegister LenghtW
        {
            get
            {
                return _LenghtW;
            }
            set
            {
                this.SetProperty(ref this._LenghtW, value);
            }
        }

        public string DisplayName
        {
            get
            {
                // The name is built from the path number through a resource format string.
                return string.Format(Resources.MeasuringDistance, _Path.Number);
            }
        }

        public IPath Path
        {
            get
            {
                return _Path;
            }

            private set
            {
                this.SetProperty(ref this._Path, value);
            }
        }
        #endregion
        #region Commands

        /// <summary>
        /// The method is async void, so callers cannot await it. Every exception from the write is
        /// caught and logged here.
        /// </summary>
        public async void SaveToDeviceExecute()
        {
            try
            {
                // Если регистр прочитан, то обновляем связанный с ним регистр и 
                // производим запись
                if (LenghtW.IsValid)
                {
                    // Lenght changes only after the write completes without an exception. If the
                    // wrapper is not valid, nothing is written and Lenght keeps its old value.
                    await LenghtW.WriteAsync(_blockingObject);
                    Lenght = Convert.ToDouble(LenghtW.Value);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        public double GetT(double soundSpeed)
        {
            // Example: Lenght 0.3 and soundSpeed 1500 give 1000000 × 0.3 / 1500 = 200. Before the
            // first successful save Lenght is 0, so the result is 0 for any nonzero speed.
            return (1000 * 1000 * Lenght) / soundSpeed;
        }

        /// <summary>
        /// Set only by SaveToDeviceExecute.
        /// </summary>
        public double Lenght { get; private set; }

        #endregion
    }
}
