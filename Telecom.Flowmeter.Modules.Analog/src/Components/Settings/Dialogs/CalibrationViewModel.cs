/*
 * Runs a device calibration dialog as a fixed sequence of register writes: Start, Step 1, Step 2,
 * then Finish. Start reads the current calibration registers and keeps them as rollback values. It
 * then writes a fixed starting set. Steps 1 and 2 compute OffsetAdjust and GainAdjust from values
 * held in the notification object and write them back. Finish restores the original output mode
 * and test current while keeping the new coefficients. Every device exchange goes through the
 * SettingsDeviceManager, which is rebuilt each time a notification is assigned. All commands
 * except Cancel are re-queried whenever the connection, validity, integrity or exchange status
 * changes.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.EventArgs;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Promises.Helpers;
using Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications;
using Telecom.Flowmeter.Modules.Analog.Properties;
using Telecom.Flowmeter.Services.Modbus;
using NLog;
using System;
using System.Windows;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Prism.Interactivity.InteractionRequest;
using Telecom.Flowmeter.Modules.Analog.DeviceSpecific;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Enums;

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings.Dialogs
{
    internal sealed class CalibrationViewModel : BindableBase, IInteractionRequestAware, IDisposable
    {
        /// <summary>
        /// Only the Notification setter writes this field, and it accepts only a
        /// CalibrationNotification, so Parameters is either null or the same object.
        /// </summary>
        private INotification _Notification;

        protected IModbus _modbusService;
        protected ILogger _logger;

        /// <summary>
        /// StartExecute creates this object. Step1Execute, Step2Execute and FinishExecute change it
        /// in place and write the whole object again, so they rely on Start having run first.
        /// </summary>
        private SettingsDeviceManager.Dto _calibrationNewValues;

        public Action FinishInteraction { get; set; }

        public INotification Notification
        {
            get => _Notification;
            set
            {
                // Any other value, null included, is ignored: the previous notification and device
                // manager stay in place and OnLoaded is not called.
                if (!(value is CalibrationNotification))
                {
                    return;
                }

                SetProperty(ref _Notification, value);
                // Each accepted assignment disposes the current device manager and builds a new
                // one.
                OnLoaded();
            }
        }
        public CalibrationNotification Parameters => Notification as CalibrationNotification;

        public DelegateCommand StartCommand { get; }
        public DelegateCommand Step1Command { get; }
        public DelegateCommand Step2Command { get; }
        public DelegateCommand CancelCommand { get; }
        public DelegateCommand FinishCommand { get; }

        private SettingsDeviceManager DeviceManager {
            get;
            set;
        }

        private int _CurrentCalibrationStep;
        /// <summary>
        /// Goes up by one after Start, Step 1 and Step 2 each finish with a confirmed write.
        /// Nothing in this class reads it back or resets it.
        /// </summary>
        public int CurrentCalibrationStep {
            get => _CurrentCalibrationStep;
            set => SetProperty(ref _CurrentCalibrationStep, value);
        }

        public CalibrationViewModel(
            IModbus modbusService,
            ILogger logger)
        {
            if (modbusService == null)
            {
                throw new ArgumentNullException(nameof(modbusService));
            }
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            _modbusService = modbusService;
            _logger = logger;

            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;

            // Shared by every command except Cancel. It needs a notification that is initiated and
            // valid, with no exchange in progress and an open Modbus connection.
            Func<bool> _GlobalCanExecute = () =>
            {
                if (Parameters == null)
                {
                    return false;
                }
                if (!Parameters.IsInitiated)
                {
                    return false;
                }
                if (!Parameters.IsValid)
                {
                    return false;
                }
                if (Parameters.ExchangeStatus == ExchangeStatusEnum.InProcess)
                {
                    return false;
                }
                if (!_modbusService.IsConnected)
                {
                    return false;
                }
                return true;
            };

            StartCommand = new DelegateCommand(StartExecute, _GlobalCanExecute);
            Step1Command = new DelegateCommand(Step1Execute, _GlobalCanExecute);
            Step2Command = new DelegateCommand(Step2Execute, _GlobalCanExecute);
            // Cancel has no predicate, so it stays enabled while disconnected or during an
            // exchange.
            CancelCommand = new DelegateCommand(CancelExecute);
            FinishCommand = new DelegateCommand(FinishExecute, _GlobalCanExecute);
        }

        private void OnLoaded()
        {
            Parameters.IsValidChanged += Notification_IsValidChanged;
            Parameters.IntegrityChanged += Notification_IntegrityChanged;
            Parameters.ExchangeStatusChanged += Notification_ExchangeStatusChanged;

            // Detaches from and disposes the previous manager so the old instance no longer raises
            // status changes into this view model.
            if(DeviceManager != null)
            {
                DeviceManager.ExchangeStatusChanged -= Notification_ExchangeStatusChanged;
                DeviceManager?.Dispose();
            }

            DeviceManager = new SettingsDeviceManager(_modbusService, _logger);
            DeviceManager.ExchangeStatusChanged += Notification_ExchangeStatusChanged;

            // Both flags come from the new manager's initialisation result, so a manager that
            // failed to initialise leaves every guarded command disabled.
            Parameters.IsInitiated = DeviceManager.IsInitiated;
            Parameters.IsValid = DeviceManager.IsInitiated;
            FireExecuteChanged();
        }

        public void Dispose()
        {
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;

            // These detach the handlers that OnLoaded attached to the notification.
            Parameters.IsValidChanged -= Notification_IsValidChanged;
            Parameters.IntegrityChanged -= Notification_IntegrityChanged;
            Parameters.ExchangeStatusChanged -= Notification_ExchangeStatusChanged;

            if (DeviceManager != null)
            {
                DeviceManager.ExchangeStatusChanged -= Notification_ExchangeStatusChanged;
                DeviceManager?.Dispose();
                DeviceManager = null;
            }
        }

        /// <summary>
        /// Called from every event handler below. This is how the enabled state of the buttons
        /// follows connection, validation and exchange changes.
        /// </summary>
        private void FireExecuteChanged()
        {
            StartCommand.RaiseCanExecuteChanged();
            Step1Command.RaiseCanExecuteChanged();
            Step2Command.RaiseCanExecuteChanged();
            CancelCommand.RaiseCanExecuteChanged();
            FinishCommand.RaiseCanExecuteChanged();
        }

        private void ModbusService_ConnectionChanged(Telecom.Flowmeter.Services.Modbus.EventArgs.ConnectDeviceEventArg status)
        {
            FireExecuteChanged();
        }

        private void Notification_IsValidChanged(object sender, System.EventArgs e)
        {
            FireExecuteChanged();
        }

        protected void Notification_IntegrityChanged(object sender, System.EventArgs e)
        {
            FireExecuteChanged();
        }

        private void Notification_ExchangeStatusChanged(object sender, DeviceExchangeStatusEventArgs e)
        {
            FireExecuteChanged();
        }

        private async void StartExecute()
        {
            PromiseResult<SettingsDeviceManager.Dto> result = null;
            // Retries the read until it succeeds or the user answers No.
            do
            {
                result = await DeviceManager.ReadRegistersOfCalibration();
                if (result.IsSuccess)
                {
                    break;
                }
                // A TimeoutException gets the no-response message, and any other failure gets the
                // generic detection message.
                string message = Resources.NoResponseDevice;
                if (!(result.InnerException is TimeoutException))
                {
                    message = Resources.DetectedDuringDevice;
                }

                // Yes repeats the read. No leaves Start with nothing written and the step
                // unchanged.
                if (MessageBox.Show(
                    message,
                    Resources.TitleError,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Error) == MessageBoxResult.No)
                {
                    return;
                }
            }
            while (true);

            // The values read are kept so Finish can restore the output mode and test current.
            Parameters.CalibrationRollbackValues = result.Result;
            SettingsDeviceManager.Dto calibrationCurrentValues = Parameters.CalibrationRollbackValues;
            MessageBox.Show(
                string.Format(
                    Resources.CalibrationParameters,
                    DeviceValueConverter.RawToOutputMode(calibrationCurrentValues.CurrentOutputMode),
                    calibrationCurrentValues.TestCurrent),
                Resources.TitleInformation,
                MessageBoxButton.OK,
                MessageBoxImage.Information);

            // Starting set written before any calibration. OffsetAdjust 32768 is the value Step 1
            // produces for an input of exactly 4.
            _calibrationNewValues = new SettingsDeviceManager.Dto
            {
                CurrentOutputMode = 2,
                TestCurrent = 4,
                OffsetAdjust = 32768,
                GainAdjust = 65535
            };
            do
            {
                Promise writeResult = await DeviceManager.WriteRegistersOfCalibration(_calibrationNewValues);
                if (writeResult.IsSuccess)
                {
                    break;
                }

                string message = Resources.NoConfirmationDevice;
                if (!(writeResult.InnerException is TimeoutException))
                {
                    message = Resources.DetectedDuringDevice;
                }

                if (MessageBox.Show(
                    message,
                    Resources.TitleError,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Error) == MessageBoxResult.No)
                {
                    return;
                }
            }
            while (true);

            // The flag is set only after the device confirms the starting values.
            Parameters.RollbackFlag = true;
            CurrentCalibrationStep++;
        }

        private async void Step1Execute()
        {
            double calibrationPart = Parameters.OffsetAdjust;
            // Example: OffsetAdjust 4 gives 32768. An input of 3.5 gives 32768 + 1905.087 =
            // 34673.087, which rounds to 34673. An input of 5 gives 28957.83, which rounds to
            // 28958.
            double multiplicand = 32768.0 + (3810.174418604651200 * (4 - calibrationPart));

            _calibrationNewValues.OffsetAdjust = (ushort)(Math.Round(multiplicand, MidpointRounding.AwayFromZero));
            // Test current moves from 4 to 20 for the next step.
            _calibrationNewValues.TestCurrent = 20;
            do
            {
                Promise result = await DeviceManager.WriteRegistersOfCalibration(_calibrationNewValues);
                if (result.IsSuccess)
                {
                    break;
                }

                string message = Resources.NoConfirmationDevice;
                if (!(result.InnerException is TimeoutException))
                {
                    message = Resources.DetectedDuringDevice;
                }

                if (MessageBox.Show(
                    message,
                    Resources.TitleError,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Error) == MessageBoxResult.No)
                {
                    return;
                }
            }
            while (true);

            // Reached only after a confirmed write, so a declined retry leaves the step where it
            // was.
            CurrentCalibrationStep++;
        }

        private async void Step2Execute()
        {
            double calibrationPart = Parameters.GainAdjust;
            // Example: GainAdjust 21 with OffsetAdjust 4 gives 65535 × 16 / 17 = 61680. GainAdjust
            // 20 with offset 4 gives exactly 65535.
            double multiplicand = 65535.0 * (16.0 / (calibrationPart - Parameters.OffsetAdjust));
            // A difference below 16 gives more than 65535, for example 19 − 4 gives 69904. The
            // value is then held at 65535 with a warning, so the cast below stays within ushort
            // range.
            if (multiplicand > 65535.0)
            {
                MessageBox.Show(
                    Resources.MessageWrongCalibrationCoeff,
                    Resources.TitleWarning,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                multiplicand = 65535.0;
            }

            _calibrationNewValues.GainAdjust = (ushort)(Math.Round(multiplicand, MidpointRounding.AwayFromZero));
            // The GainAdjust write keeps test current 20 and the OffsetAdjust from Step 1.
            _calibrationNewValues.TestCurrent = 20;
            do
            {
                Promise result = await DeviceManager.WriteRegistersOfCalibration(_calibrationNewValues);
                if (result.IsSuccess)
                {
                    break;
                }
                string message = Resources.NoConfirmationDevice;
                if (!(result.InnerException is TimeoutException))
                {
                    message = Resources.DetectedDuringDevice;
                }

                if (MessageBox.Show(
                    message,
                    Resources.TitleError,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Error) == MessageBoxResult.No)
                {
                    return;
                }
            }
            while (true);
            CurrentCalibrationStep++;
        }

        private void CancelExecute()
        {
            // Cancel only closes the dialog. It writes nothing to the device and leaves
            // RollbackFlag as Start set it.
            FinishInteraction?.Invoke();
        }

        private async void FinishExecute()
        {
            // Only output mode and test current go back to the values read at Start. OffsetAdjust
            // and GainAdjust keep the values from Steps 1 and 2.
            _calibrationNewValues.CurrentOutputMode = Parameters.CalibrationRollbackValues.CurrentOutputMode;
            _calibrationNewValues.TestCurrent = Parameters.CalibrationRollbackValues.TestCurrent;
            do
            {
                Promise result = await DeviceManager.WriteRegistersOfCalibration(_calibrationNewValues);
                if (result.IsSuccess)
                {
                    break;
                }
                // On timeout the user sees the restore-failed message, and any other failure gets
                // the generic detection message.
                string message = Resources.FailedRestore;
                if (!(result.InnerException is TimeoutException))
                {
                    message = Resources.DetectedDuringDevice;
                }

                if (MessageBox.Show(
                    message,
                    Resources.TitleError,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Error) == MessageBoxResult.No)
                {
                    return;
                }
            }
            while (true);

            // The flag is cleared only once the restore write is confirmed, then the dialog
            // closes.
            Parameters.RollbackFlag = false;
            FinishInteraction?.Invoke();
        }
    }
}
