/*
 * Backs the gas Pitot calibration view. On construction it reads four holding registers from the
 * device into a CalibrationModel, and it follows the device work mode to set the model's
 * IsReadyForWrite flag. The start command runs ChangeParameter, which reads the system mode over
 * Modbus again, checks the user's role, copies the Pitot_Calibration_PressureW value into the
 * Pitot_Calibration_Apply register and then reloads the model. Every failure is raised as an
 * exception, caught and shown through the notification service, so no error leaves the view model.
 * Dispose detaches the work-mode handler attached in the constructor.
 */
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Linq;
using System.Text;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Modules.Calibration.Models.GasPitot;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.DiagnosticDevice.EventModels;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.Calibration.ViewModels.GasPitot
{
    internal class CalibrationViewModel : BindableBase, IDisposable
    {

        private CalibrationModel _model;
        private DelegateCommand _StartCalibrationCommand;
        private IModbus _modbusService;
        private ILogger _logger;
        private INotificationService _notificationService;
        private RegisterModel _registermodel;
        /// <summary>
        /// Diagnostic device service whose WorkModeChanged event is subscribed in the constructor
        /// and unsubscribed in Dispose.
        /// </summary>
        private IDiagnosticDeviceService _mode;

        public CalibrationViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger, IDiagnosticDeviceService modeService)
        {
            StartCalibrationCommand = new DelegateCommand(StartCalibrationExecute);
            _registermodel = new RegisterModel();
            _model = new CalibrationModel();
            _modbusService = modbusService;
            _notificationService = notificationService;
            _logger = logger;
            _mode = modeService;
            // The services must be assigned before this call, because it reads through
            // _modbusService and reports errors through _notificationService. Its return value is
            // ignored because it fills _model in place.
            LoadModelFromRegisters();
            // Writing is enabled in every mode except Operating. WorkModeChanged keeps the flag
            // current when the device service reports a new mode.
            _model.IsReadyForWrite = modeService.DeviceWorkMode == OperationModeEnum.Operating ? false : true;
            _mode.WorkModeChanged += WorkModeChanged;
        }
        private void WorkModeChanged(object sender, WorkModeEventArgs e)
        {
            _model.IsReadyForWrite = (e.NewValue == OperationModeEnum.Operating) ? false : true;
        }

        #region Properties

        public DelegateCommand StartCalibrationCommand
        {
            get { return _StartCalibrationCommand; }
            set { SetProperty(ref _StartCalibrationCommand, value); }
        }

        public CalibrationModel Model
        {
            get { return _model; }
            set { SetProperty(ref _model, value); }
        }

        #endregion

        #region Events
        private void StartCalibrationExecute()
        {
            ChangeParameter();
        }
        #endregion

        #region Methods

        private CalibrationModel LoadModelFromRegisters()
        {
            StringBuilder errorMessage = new StringBuilder();
            try
            {
                // Registers are resolved against the first measuring point. If the device has
                // none, First throws, and the catch shows the message and returns null.
                IMeasurePoint measurePointTemperature = _modbusService.DeviceProperties.MeasuringPoints.First();
                RegisterModel registerFirstMeasure = _modbusService.GetRegisterByCode(RegisterCodeEnum.Pitot_Calibration_Actual_Temperature, measurePointTemperature), registerSecondMeasure = _modbusService.GetRegisterByCode(RegisterCodeEnum.Pitot_Calibration_Actual_GasFlowVelocity, measurePointTemperature);
                
                RegisterModel registerZeroDiferentialPressure = _modbusService.GetRegisterByCode(RegisterCodeEnum.Pitot_ProbeFactor);
                RegisterModel registerFlowRateIncrease = _modbusService.GetRegisterByCode(RegisterCodeEnum.Pitot_Correction);
                // All four reads are issued before any result is checked, so one failed read does
                // not stop the others.
                PromiseResult<RegisterModel> resFirstMeasure = _modbusService.ReadHoldingRegister(registerFirstMeasure),
                    resSecondMeasure = _modbusService.ReadHoldingRegister(registerSecondMeasure),
                    resZeroDiferentialPressure = _modbusService.ReadHoldingRegister(registerZeroDiferentialPressure),
                    resFlowRateIncrease = _modbusService.ReadHoldingRegister(registerFlowRateIncrease);

                // Each successful read is applied on its own, so a partial failure still updates
                // the fields whose reads worked. The bytes are decoded as a float from offset 0 in
                // machine byte order. The temperature register fills PressureW and the gas flow
                // velocity register fills TemperatureW.
                if (resFirstMeasure.IsSuccess)
                {
                    _model.PressureW = BitConverter.ToSingle(resFirstMeasure.Result.Value, 0);
                }
                else
                {
                    // Failed codes collect with a trailing comma. If the second and fourth reads
                    // fail, the text is
                    // "Pitot_Calibration_Actual_GasFlowVelocity,Pitot_Correction,".
                    errorMessage.Append($"{RegisterCodeEnum.Pitot_Calibration_Actual_Temperature.ToString()},");
                }

                if (resSecondMeasure.IsSuccess)
                {
                    _model.TemperatureW = BitConverter.ToSingle(resSecondMeasure.Result.Value, 0);
                }
                else
                {
                    errorMessage.Append($"{RegisterCodeEnum.Pitot_Calibration_Actual_GasFlowVelocity.ToString()},");
                }

                if (resZeroDiferentialPressure.IsSuccess)
                {
                    _model.ZeroDifPressure = BitConverter.ToSingle(resZeroDiferentialPressure.Result.Value, 0);
                }
                else
                {
                    errorMessage.Append($"{RegisterCodeEnum.Pitot_ProbeFactor.ToString()},");
                }

                if (resFlowRateIncrease.IsSuccess)
                {
                    _model.FlowRate = BitConverter.ToSingle(resFlowRateIncrease.Result.Value, 0);
                }
                else
                {
                    errorMessage.Append($"{RegisterCodeEnum.Pitot_Correction.ToString()},");
                }

                // The throw comes only after all successful values are stored, so the model keeps
                // partial data while the combined error is shown.
                if (!resFirstMeasure.IsSuccess || !resSecondMeasure.IsSuccess || !resZeroDiferentialPressure.IsSuccess || !resFlowRateIncrease.IsSuccess)
                {
                    throw new Exception(string.Format(Resources.ReadRegistersFailed, errorMessage.ToString()));
                }

                return _model;
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(ex.Message, true);
                // Callers get null on any failure, including a missing measuring point. The
                // constructor and ChangeParameter ignore the return value.
                return null;
            }
        }

        private OperationModeEnum GetWorkingMode()
        {
            RegisterModel registerModeRd = _modbusService.GetRegisterByCode(RegisterCodeEnum.SystemMode);
            PromiseResult<OperationModeEnum> modePromise = _modbusService.ReadCoils<OperationModeEnum>(registerModeRd);
            // A failed coil read is treated as Operating, so ChangeParameter then refuses to write
            // instead of assuming a writable mode.
            return !modePromise.IsSuccess ? OperationModeEnum.Operating : modePromise.Result;
        }

        private void ChangeParameter()
        {
            try
            {
                // The mode is read from the device when the command runs, not taken from
                // IsReadyForWrite, so a stale flag cannot allow the write.
                if (this.GetWorkingMode() != OperationModeEnum.Operating)
                {
                    if (_modbusService.AuthService.IsDeveloper || _modbusService.AuthService.IsService)
                    {
                        IMeasurePoint measurePointTemperature = _modbusService.DeviceProperties.MeasuringPoints.First();
                        RegisterModel registerRemptureWh = _modbusService.GetRegisterByCode(RegisterCodeEnum.Pitot_Calibration_PressureW, measurePointTemperature), startTransferCalibrationRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.Pitot_Calibration_Apply);
                        PromiseResult<RegisterModel> temp = _modbusService.ReadHoldingRegister(registerRemptureWh);
                        // The register's bytes go through ModbusConverter as a float, and that
                        // result goes through it again as a double. The output is the payload
                        // written to the apply register.
                        byte[] result = ModbusConverter.Convert(ModbusConverter.Convert(temp.Result.Value, typeof(float)), typeof(double));
                        Promise promiseStart;
                        if (temp.IsSuccess)
                        {
                            // Reaching this point needs three things: a mode other than Operating,
                            // a developer or service role, and a successful read of the PressureW
                            // register.
                            promiseStart = _modbusService.WriteRegister(startTransferCalibrationRegister, result, true);
                        }
                        else
                        {
                            throw new Exception(string.Format(Resources.ReadError, RegisterCodeEnum.Pitot_Calibration_PressureW));
                        }

                        if (!promiseStart.IsSuccess)
                        {
                            throw new Exception(string.Format(Resources.WriteError, RegisterCodeEnum.Pitot_Calibration_Apply.ToString()));
                        }
                        else
                        {
                            _notificationService.ShowSuccess(Resources.MessageSavedSuccessfully, true);
                            // Reloading after a successful write refreshes the model with the
                            // device's values after the calibration is applied. Any read failure
                            // in it is shown as a separate error.
                            LoadModelFromRegisters();
                        }
                    }
                    else
                    {
                        throw new Exception(Resources.NoPermition);
                    }
                }
                else
                {
                    throw new Exception(Resources.InvalidMode);

                }

            }
            catch (Exception ex)
            {
                // Mode, permission, read and write failures all end here as a single error
                // notification, so the command never throws to the view.
                _notificationService.ShowError(ex.Message, true);
            }
        }

        #endregion


        public void Dispose()
        {
            // Unsubscribing stops the device service from holding this view model and from calling
            // the handler after _model is cleared below.
            _mode.WorkModeChanged -= WorkModeChanged;
            StartCalibrationCommand = null;
            _registermodel = null;
            // After Dispose, Model returns null and StartCalibrationCommand is null, so bindings
            // must not use this instance again.
            _model = null;
        }
    }
}
