/*
 * Loads, shows and writes the measuring length of one ultrasonic path over Modbus. OnLoad picks
 * the reading by device type: RENTERA600 and RENTERA700 get a computed, read-only length, and
 * other devices get the length register's value, which is also kept as a backup.
 * SaveToDeviceExecute writes the edited RowLenght, and OnUnload writes the backup back, so leaving
 * without saving restores the value read on load. Every failure is logged through the logger
 * instead of thrown.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Prism.Mvvm;
using NLog;

namespace Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic
{
    public class PathLengthModel : BindableBase, INotifyRules
    {
        private float _RowLenght;
        private IPath _Path;
        private readonly IModbus _modbusService;
        /// <summary>
        /// Set only on the two-row branch of OnLoad; while it is null, OnUnload writes nothing.
        /// </summary>
        private float? _backupRowLenght;
        private bool _IsValid;
        private bool _IsEnabled = true;
        private readonly ILogger _logger;
        /// <summary>
        /// Optional, and passed only to WriteRegisterAsync when saving.
        /// </summary>
        private readonly object _blockingObject;

        public PathLengthModel(IPath path, IModbus modbusService, ILogger logger, object blockingObject = null)
        {
            _blockingObject = blockingObject;
            Path = path;
            _modbusService = modbusService;
            _logger = logger;
        }

        public float RowLenght
        {
            get => _RowLenght;
            set => SetProperty(ref _RowLenght, value);
        }

        /// <summary>
        /// Fills the resource format with the path number, so Path must be non-null.
        /// </summary>
        public string DisplayName => string.Format(Resources.MeasuringDistance, _Path.Number);
        
        /// <summary>
        /// Not assigned here, so it stays null until set from outside.
        /// </summary>
        public Dictionary<string, bool> Rules { get; set; }

        public bool IsEnabled { get => _IsEnabled;
            set => SetProperty(ref _IsEnabled, value);
        }

        public bool IsValid
        {
            get => _IsValid;
            // IsValidChanged fires on every assignment, even when SetProperty finds the value
            // unchanged.
            set
            {
                SetProperty(ref _IsValid, value);
                IsValidChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        public event EventHandler IsValidChanged;

        public void OnLoad()
        {
            try
            {
                // If there is no connected device this chain throws, and the catch below only
                // logs, leaving RowLenght as it was.
                DeviceTypeEnum deviceTypeEnum = _modbusService.ConnectedDevice.Device.DeviceType.Code;
                if (deviceTypeEnum == DeviceTypeEnum.RENTERA600 || deviceTypeEnum == DeviceTypeEnum.RENTERA700)
                {
                    IsEnabled = false;
                    GetLenghtMultiRow();
                }
                else
                {
                    GetLenghtTwoRow();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        private void GetLenghtTwoRow()
        {
            // Uses the register's stored Value without a read call here, so it reflects whatever
            // was last fetched into it.
            RegisterModel rigisterLength = _modbusService.GetRegisterByCode(RegisterCodeEnum.Lenght, _Path.Code);
            if (rigisterLength != null)
            {
                _backupRowLenght = rigisterLength.Value.Convert<float>();
                RowLenght = _backupRowLenght.Value;
            }
        }

        private void GetLenghtMultiRow()
        {
            RegisterModel rigisterLength = _modbusService.GetRegisterByCode(RegisterCodeEnum.Lenght, _Path.Code);
            RegisterModel rigisterLenghtXSolid = _modbusService.GetRegisterByCode(RegisterCodeEnum.MeasuringDistanceXsolid, _Path.Code);
            RegisterModel rigisterLenghtWIn = _modbusService.GetRegisterByCode(RegisterCodeEnum.MeasuringDistanceWin, _Path.Code);

            // All three registers must exist, or RowLenght is left untouched.
            if (rigisterLength != null && rigisterLenghtXSolid != null && rigisterLenghtWIn != null)
            {
                _modbusService.ReadHoldingRegister(rigisterLength);
                _modbusService.ReadHoldingRegister(rigisterLenghtXSolid);
                _modbusService.ReadHoldingRegister(rigisterLenghtWIn);

                // Length 500, Xsolid 20 and Win 15 give 465. No backup is taken here, so OnUnload
                // restores nothing on these devices.
                RowLenght = rigisterLength.Value.Convert<float>()
                                - rigisterLenghtXSolid.Value.Convert<float>()
                                - rigisterLenghtWIn.Value.Convert<float>();
            }
        }

        public IPath Path
        {
            get => _Path;
            private set => SetProperty(ref _Path, value);
        }

        public void OnUnload()
        {
            try
            {
                if (_backupRowLenght.HasValue == false) return;

                RegisterModel rigisterLenghtField = _modbusService.GetRegisterByCode(RegisterCodeEnum.Lenght, _Path.Code);

                // A backup that converts to null is skipped, as is a missing register.
                byte[] backup = _backupRowLenght.Convert();
                if (rigisterLenghtField != null && backup != null)
                {
                    _modbusService.WriteRegister(rigisterLenghtField, backup);
                }

            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await completion or see errors, and everything
        /// ends in the log. The backup is not updated here, so a later OnUnload still writes back
        /// the value read on load.
        /// </summary>
        public async void SaveToDeviceExecute()
        {
            try
            {
                RegisterModel rigisterLengthField = _modbusService.GetRegisterByCode(RegisterCodeEnum.Lenght, _Path.Code);
                byte[] data = RowLenght.Convert();

                Promise pr = await _modbusService.WriteRegisterAsync(rigisterLengthField, data, true, _blockingObject);

                // A failed write is turned into an exception so it is logged like any other error.
                if (pr.IsSuccess == false)
                {
                    throw pr.InnerException;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
        }
    }
}
