/*
 * Shows a device's UART and slave settings and opens dialogs to change them, to calibrate, or to
 * change the user password. ComponentInitializer runs Initialize and UnInitialize. Initialize
 * reads the device status to set the high-access flag, then reads the UART settings, then the
 * slave settings, and it stops at the first failure or cancellation. The high-access flag,
 * together with the connection state and the current user's role, gates the slave, calibration and
 * password commands. Whenever the flag changes, those commands re-evaluate CanExecute. A
 * disconnection or UnInitialize resets both models and the flag, and Dispose unhooks the
 * connection event and disposes the initializer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications;
using Telecom.Flowmeter.Modules.Analog.Models;
using Telecom.Flowmeter.Modules.Analog.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;
using System.Windows;
using NLog;

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings
{
    internal sealed class SettingsComponentViewModel : BindableBase, IDisposable
    {
        private bool _IsDeviceInHighAccessMode;
        private ISqliteAccessService _sqliteAccessService;

        private UartModel _UartModel;
        private SlaveModel _SlaveModel;

        public DelegateCommand UartConfigureCommand { get; }
        public DelegateCommand SlaveConfigureCommand { get; }
        public DelegateCommand CalibrationCommand { get; }
        public DelegateCommand ChangePasswordCommand { get; }

        public InteractionRequest<UartConfigureNotification> UartConfigureDialogRequest { get; } =
            new InteractionRequest<UartConfigureNotification>();

        public InteractionRequest<SlaveConfigureNotification> SlaveConfigureDialogRequest { get; } =
            new InteractionRequest<SlaveConfigureNotification>();

        public InteractionRequest<CalibrationNotification> CalibrationDialogRequest { get; } =
            new InteractionRequest<CalibrationNotification>();

        public InteractionRequest<INotification> ChangePasswordDialogRequest { get; } =
            new InteractionRequest<INotification>();

        /// <summary>
        /// Private, and changed only by the access-mode read and by ClearViewModel. The early
        /// return skips redundant CanExecute notifications when the value is unchanged.
        /// </summary>
        private bool IsDeviceInHighAccessMode
        {
            get => _IsDeviceInHighAccessMode;
            set
            {
                if (_IsDeviceInHighAccessMode == value)
                {
                    return;
                }

                _IsDeviceInHighAccessMode = value;

                SlaveConfigureCommand.RaiseCanExecuteChanged();
                ChangePasswordCommand.RaiseCanExecuteChanged();
                CalibrationCommand.RaiseCanExecuteChanged();
            }
        }

        private INotificationService _notificationService { get; }
        private IModbus _modbusService { get; }
        private ILogger _logger { get; }

        public ComponentInitializer Initializer { get; }

        public SettingsComponentViewModel(
            IModbus modbusService,
            ILogger logger,
            INotificationService notificationService,
            ISqliteAccessService sqliteAccessService)
        {
            if (modbusService == null)
            {
                throw new ArgumentNullException(nameof(modbusService));
            }
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            if (notificationService == null)
            {
                throw new ArgumentNullException(nameof(notificationService));
            }

            _modbusService = modbusService;
            _logger = logger;
            _notificationService = notificationService;
            _sqliteAccessService = sqliteAccessService;

            // The initializer receives Initialize and UnInitialize as callbacks and decides when
            // they run.
            Initializer = new ComponentInitializer(modbusService, logger, Initialize, UnInitialize);

            // Changing the password needs high access, a live connection, an authenticated user,
            // and a password already set for that user. A user without a password cannot open the
            // dialog.
            Func<bool> isChangePasswordPermitted = () =>
                IsDeviceInHighAccessMode &&
                modbusService.IsConnected &&
                modbusService.AuthService.IsAuthenticated &&
                modbusService.AuthService.CurrentUser.Identity.User.HasPassword;

            // Slave configuration and calibration need high access, a connection, and a service or
            // developer role. These lambdas are evaluated again only when RaiseCanExecuteChanged
            // is called on the commands.
            Func<bool> isConfigurationPermitted = () =>
                IsDeviceInHighAccessMode &&
                modbusService.IsConnected &&
                (modbusService.AuthService.IsService || modbusService.AuthService.IsDeveloper);

            // There is no can-execute guard, so UART configuration stays enabled without a
            // connection or high access.
            UartConfigureCommand = new DelegateCommand(UartConfigureExecute);

            SlaveConfigureCommand = new DelegateCommand(SlaveConfigureExecute, isConfigurationPermitted);
            ChangePasswordCommand = new DelegateCommand(ChangePasswordExecute, isChangePasswordPermitted);
            CalibrationCommand = new DelegateCommand(CalibrationExecute, isConfigurationPermitted);

            UartModel = new UartModel();
            SlaveModel = new SlaveModel();

            // Dispose removes this subscription.
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
        }

        /// <summary>
        /// Only a disconnection resets the view. Other connection kinds leave the shown values in
        /// place.
        /// </summary>
        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg status)
        {
            if (status.ConnectionType == ConnectionTypeEnum.Disconnection)
            {
                ClearViewModel();
            }
        }

        public void Dispose()
        {
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;

            Initializer.Dispose();
        }


        /// <summary>
        /// The steps run in order and short-circuit: if the access mode cannot be read, the UART
        /// and slave settings are not read. Each step clears the view and reports its own read
        /// failure. On cancellation a step just returns false and leaves the view and error
        /// reporting untouched.
        /// </summary>
        private async Task<bool> Initialize(CancellationToken cancellationToken)
        {
            if (!await CheckDeviceAccessMode(cancellationToken))
            {
                return false;
            }


            if (!await InitializeUart(cancellationToken))
            {
                return false;
            }

            if (!await InitializeSlave(cancellationToken))
            {
                return false;
            }

            return true;
        }

        private Task<bool> UnInitialize(CancellationToken cancellationToken)
        {
            ClearViewModel();

            return Task.FromResult(true);
        }

        #region Initialization Helpers

        private async Task<bool> CheckDeviceAccessMode(CancellationToken cancellationToken)
        {
            // The using block disposes the device manager once the status has been read.
            using (var deviceManager = new SettingsDeviceManager(_modbusService, _logger))
            {
                PromiseResult<SettingsDeviceManager.Dto> promise = await deviceManager.ReadDeviceStatus();

                // Cancellation is checked only after the await, so a read in flight still
                // completes. Its result is then dropped without touching the view.
                if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }

                if (promise.IsSuccess)
                {
                    // The flag comes from the bit with value 4 in the status word. For example,
                    // status 6 (binary 110) sets it, and status 3 (binary 011) clears it.
                    IsDeviceInHighAccessMode = (promise.Result.DeviceStatus & 4) > 0;
                }
                else
                {
                    ClearViewModel();
                    // The failure also resets the flag through ClearViewModel, which disables the
                    // gated commands.
                    _notificationService.ShowError(
                        string.Format(Resources.MessageErrorRequestData, Resources.LabelSettings), true);
                }

                return promise.IsSuccess;
            }
        }

        private async Task<bool> InitializeUart(CancellationToken cancellationToken)
        {
            using (var notification = new UartConfigureNotification(_modbusService, _logger))
            {
                var result = await notification.ReadFromDevice();
                if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }

                if (result)
                {
                    // The model is stored before the using block disposes the notification.
                    UpdateViewModel(notification.ResultModel);
                }
                else
                {
                    ClearViewModel();
                    _notificationService.ShowError(
                        string.Format(Resources.MessageErrorRequestData, Resources.LabelSettings), true);
                }

                return result;
            }
        }

        private async Task<bool> InitializeSlave(CancellationToken cancellationToken)
        {
            using (var notification = new SlaveConfigureNotification(_modbusService, _logger))
            {
                var result = await notification.ReadFromDevice();
                if (cancellationToken.IsCancellationRequested)
                {
                    return false;
                }

                if (result)
                {
                    UpdateViewModel(notification.ResultModel);
                }
                else
                {
                    ClearViewModel();
                    // This message uses the slave-configure title, while the other two steps use
                    // the settings label.
                    _notificationService.ShowError(
                        string.Format(Resources.MessageErrorRequestData, Resources.TitleSlaveConfigure), true);
                }

                return result;
            }
        }

        #endregion

        #region Control Commands

        private void UartConfigureExecute()
        {
            // The notification is built from the UartModel currently shown, so the dialog starts
            // from those values.
            using (UartConfigureNotification notification = new UartConfigureNotification(_modbusService, _logger, UartModel))
            {
                notification.Title = Resources.TitleUartConfigure;

                UartConfigureDialogRequest.Raise(notification,
                    resultNotification =>
                    {
                        // This callback takes ResultModel without checking for confirmation, so
                        // whatever ResultModel holds when the dialog closes is what gets shown.
                        UpdateViewModel(resultNotification.ResultModel);
                    });
            }
        }

        private void SlaveConfigureExecute()
        {
            using (SlaveConfigureNotification notification = new SlaveConfigureNotification(_modbusService, _logger, SlaveModel))
            {
                notification.Title = Resources.TitleSlaveConfigure;

                SlaveConfigureDialogRequest.Raise(notification,
                    resultNotification =>
                    {
                        UpdateViewModel(resultNotification.ResultModel);
                    });
            }
        }


        private void ChangePasswordExecute()
        {
            // A fresh notification is created each time. The dialog's own view model checks the
            // old password, and this callback only applies the change.
            ChangePasswordDialogRequest.Raise(
                new ChangePasswordNotification(_modbusService, _sqliteAccessService)
                { Title = Resources.ChangePassword },
                result =>
                {
                    ChangePasswordNotification notification = result as ChangePasswordNotification;

                    // A cancelled dialog, or a result of another type, leaves the password
                    // untouched.
                    if (notification == null || !notification.Confirmed)
                    {
                        return;
                    }

                    string userName = notification.SelectedUser.Login;

                    // The boolean result of ChangePassword selects either the success notification
                    // or the error notification.
                    if (_modbusService.AuthService.ChangePassword(userName, notification.NewPassword))
                    {
                        _notificationService.ShowSuccess(Resources.PasswordHasChanged, true);
                    }
                    else
                    {
                        _notificationService.ShowError(Resources.PasswordNotChanged, true);
                    }
                });
        }


        private void CalibrationExecute()
        {
            // The callback does nothing unless the dialog set RollbackFlag. When the flag is set,
            // it writes the saved calibration values back to the device.
            CalibrationDialogRequest.Raise(
                new CalibrationNotification { Title = Resources.TitleCalibration },
                async(result) =>
                {
                    if (!result.RollbackFlag)
                    {
                        return;
                    }

                    using (var SettingsDeviceManager = new SettingsDeviceManager(_modbusService, _logger))
                    {
                        SettingsDeviceManager.Dto _calibrationOldValues = result.CalibrationRollbackValues;
                        // The write is retried until it succeeds or the user answers No. Only the
                        // user's choice ends a run of failures.
                        while (true)
                        {
                            var promise = await SettingsDeviceManager.WriteRegistersOfCalibration(
                                _calibrationOldValues);

                            if (promise.IsSuccess)
                            {
                                break;
                            }

                            string message = Resources.TextCalibrationWarning;

                            // A timeout shows the calibration warning text. Any other failure,
                            // including a null inner exception, shows the rollback-failed text.
                            if (!(promise.InnerException is TimeoutException))
                            {
                                message = Resources.TextCalibrationRollbackFailed;
                            }

                            if (MessageBox.Show(
                                message,
                                Resources.TitleError,
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Error) == MessageBoxResult.No)
                            {
                                // Answering No leaves without the success message.
                                return;
                            }
                        }


                        // This is reached only through the break after a successful write.
                        MessageBox.Show(
                            Resources.TextCalibrationSuccess,
                            Resources.TitleInformation,
                            MessageBoxButton.OK,
                            MessageBoxImage.Information);
                    }
                });
        }

        #endregion

        /// <summary>
        /// Both models are replaced with new instances rather than null, so the properties stay
        /// non-null after a reset. Clearing the flag disables the gated commands.
        /// </summary>
        private void ClearViewModel()
        {
            UartModel = new UartModel();
            SlaveModel = new SlaveModel();

            IsDeviceInHighAccessMode = false;
        }

        private void UpdateViewModel(UartModel model)
        {
            UartModel = model;
        }

        private void UpdateViewModel(Models.SlaveModel model)
        {
            SlaveModel = model;
        }


        /// <summary>
        /// SetProperty raises PropertyChanged only when a different reference is assigned.
        /// </summary>
        public UartModel UartModel
        {
            get { return _UartModel; }
            set { SetProperty(ref _UartModel, value); }
        }

        public SlaveModel SlaveModel
        {
            get { return _SlaveModel; }
            set { SetProperty(ref _SlaveModel, value); }
        }
    }
}
