/*
 * View model of the pulse settings panel: it loads the device's UART and slave settings, opens the
 * dialogs that edit them, and opens the password dialog. ComponentInitializer is given Initialize
 * and UnInitialize. Initialize first reads the device status to learn whether high access mode is
 * on, then reads the UART settings and then the slave settings, and it stops at the first failure.
 * Each dialog works on a notification object that is disposed when Raise returns, and its
 * ResultModel is assigned back to UartModel or SlaveModel. A disconnection or an uninitialize
 * replaces both models with empty instances.
 */
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using System;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Modules.Pulse.Components.Settings.Dialogs;
using Telecom.Flowmeter.Modules.Pulse.Models;
using Telecom.Flowmeter.Modules.Pulse.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;
using ILogger = NLog.ILogger;

namespace Telecom.Flowmeter.Modules.Pulse.Components.Settings
{
    internal sealed class SettingsComponentViewModel : BindableBase, IDisposable
    {
        #region Property

        private bool _IsDeviceInHighAccessMode;
        private ISqliteAccessService _sqliteAccessService;

        /// <summary>
        /// Gates the slave and password commands. The setter raises CanExecuteChanged only on an
        /// actual change, and it is the only place in this class that does so. UartConfigureCommand
        /// has no predicate and is not affected.
        /// </summary>
        private bool IsDeviceInHighAccessMode
        {
            get => _IsDeviceInHighAccessMode;
            set
            {
                if (_IsDeviceInHighAccessMode == value) return;
                _IsDeviceInHighAccessMode = value;
                SlaveConfigureCommand.RaiseCanExecuteChanged();
                ChangePasswordCommand.RaiseCanExecuteChanged();
            }
        }

        private INotificationService _notificationService { get; }

        private IModbus _modbusService { get; }

        private ILogger _logger { get; }

        #endregion

        #region Command

        public DelegateCommand UartConfigureCommand { get; }

        public DelegateCommand SlaveConfigureCommand { get; }

        public DelegateCommand ChangePasswordCommand { get; }

        #endregion

        #region Initializer
        public ComponentInitializer Initializer { get; }
        #endregion

        #region Constructor

        public SettingsComponentViewModel(IModbus modbusService,
            ILogger logger,
          INotificationService notificationService,
          ISqliteAccessService sqliteAccessService
            )
        {
            if (modbusService == null) throw new ArgumentNullException(nameof(modbusService));
            if (logger == null) throw new ArgumentNullException(nameof(logger));
            if (notificationService == null) throw new ArgumentNullException(nameof(notificationService));

            _modbusService = modbusService;
            _logger = logger;
            _notificationService = notificationService;
            _sqliteAccessService = sqliteAccessService;

            Initializer = new ComponentInitializer(modbusService, logger, Initialize, UnInitialize);

            // Changing a password needs high access mode, a live connection, an authenticated user
            // and a current user who already has a password.
            bool confChangePassword()
            {
                return IsDeviceInHighAccessMode && _modbusService.IsConnected && _modbusService.AuthService.IsAuthenticated && _modbusService.AuthService.CurrentUser.Identity.User.HasPassword;
            }

            // Slave configuration is limited to the service and developer roles, and again only in
            // high access mode while connected.
            bool confDeveloper()
            {
                return IsDeviceInHighAccessMode && modbusService.IsConnected && (modbusService.AuthService.IsService || modbusService.AuthService.IsDeveloper);
            }

            UartConfigureCommand = new DelegateCommand(UartConfigureExecute);
            SlaveConfigureCommand = new DelegateCommand(SlaveConfigureExecute, confDeveloper);
            ChangePasswordCommand = new DelegateCommand(ChangePasswordExecute, confChangePassword);

            // Starts with empty models so the bindings have objects before the first read.
            UartModel = new UartModel();
            SlaveModel = new SlaveModel();

            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
        }

        private void ModbusService_ConnectionChanged(Telecom.Flowmeter.Services.Modbus.EventArgs.ConnectDeviceEventArg eventArgs)
        {
            // Only a disconnection is acted on; other connection types leave the loaded settings
            // in place.
            if (eventArgs.ConnectionType == ConnectionTypeEnum.Disconnection)
                ClearViewModel();

        }

        #endregion

        #region Implementation of IDispose

        public void Dispose()
        {
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
            Initializer.Dispose();
        }

        #endregion

        #region Implementation of ILifeCycle

        private async Task<bool> Initialize(CancellationToken cancellationToken)
        {
            // The order matters: access mode is set first so the command states are right, and a
            // false result from any step skips the later reads.
            if (!await CheckDeviceAccessMode(cancellationToken)) return false;
            if (!await InitializeUart(cancellationToken)) return false;
            if (!await InitializeSlave(cancellationToken)) return false;

            return true;
        }

        private Task<bool> UnInitialize(CancellationToken cancellationToken)
        {
            ClearViewModel();
            return Task.FromResult(true);
        }
        #endregion

        #region Initialization methods

        private async Task<bool> CheckDeviceAccessMode(CancellationToken cancellationToken)
        {
            // A short-lived device manager is created and disposed just for this status read.
            using (var deviceManager = new SettingsDeviceManager(_modbusService, _logger))
            {
                var promise = await deviceManager.ReadDeviceStatus();
                // A cancelled run returns false even if the read succeeded, and it does not touch
                // the view model.
                if (cancellationToken.IsCancellationRequested) return false;
                if (promise.IsSuccess)
                {
                    // This is a bit test against the high access flag. Other status bits set
                    // alongside it do not change the result, and a clear flag gives false.
                    IsDeviceInHighAccessMode = (promise.Result.DeviceStatus & (int)StatusRegisterEnum.HighAccessMode) > 0;
                }
                else
                {
                    ClearViewModel();
                    _notificationService.ShowError(string.Format(Resources.MessageErrorRequestData, Resources.LabelSettings),true);
                }
                return promise.IsSuccess;
            }

        }

        private async Task<bool> InitializeUart(CancellationToken cancellationToken)
        {
            // A temporary notification built without a model is used only for reading. On success
            // its ResultModel is a new object, so assigning it raises a change notification.
            using (var notification = new UartConfigureNotification(_modbusService, _logger))
            {
                bool success = await notification.ReadFromDevice();

                if (cancellationToken.IsCancellationRequested) return false;

                if (success) UpdateViewModel(notification.ResultModel);
                else
                {
                    ClearViewModel();
                    _notificationService.ShowError(string.Format(Resources.MessageErrorRequestData, Resources.LabelSettings),true);
                }
                return success;
            }
        }

        private async Task<bool> InitializeSlave(CancellationToken cancellationToken)
        {
            using (var notification = new SlaveConfigureNotification(_modbusService, _logger))
            {
                bool success = await notification.ReadFromDevice();

                // As with the UART read, a cancellation discards the result without clearing or
                // showing an error.
                if (cancellationToken.IsCancellationRequested) return false;

                if (success) UpdateViewModel(notification.ResultModel);
                else
                {
                    ClearViewModel();
                    _notificationService.ShowError(string.Format(Resources.MessageErrorRequestData, Resources.TitleSlaveConfigure),true);
                }

                return success;
            }
        }

        #endregion

        #region Command methods

        private void UartConfigureExecute()
        {
            using (var notification = new UartConfigureNotification(_modbusService, _logger, UartModel))
            {
                notification.Title = Resources.TitleUartConfigure;
                // The callback hands back the dialog's ResultModel, which is the UartModel passed
                // in and updated in place by CopyFrom, so the assignment keeps the same instance.
                UartConfigureDialogRequest.Raise(notification, resultNotification => UpdateViewModel(resultNotification.ResultModel));
            }
        }

        private void SlaveConfigureExecute()
        {
            using (var notification = new SlaveConfigureNotification(_modbusService, _logger, SlaveModel))
            {
                notification.Title = Resources.TitleSlaveConfigure;
                SlaveConfigureDialogRequest.Raise(notification, resultNotification => UpdateViewModel(resultNotification.ResultModel));
            }
        }

        private void ChangePasswordExecute()
        {
            // The request is typed as INotification, so the callback checks the type and Confirmed
            // before acting; a cancelled dialog changes nothing.
            ChangePasswordDialogRequest.Raise(new ChangePasswordNotification(_modbusService, _sqliteAccessService) { Title = Resources.ChangePassword }, result =>
            {
                if (!(result is ChangePasswordNotification notification) || !notification.Confirmed) return;
                // Uses SelectedUser's login, which for a developer may belong to someone other
                // than the signed-in user; only the new password is passed to the auth service.
                var login = notification.SelectedUser.Login;
                if (_modbusService.AuthService.ChangePassword(login, notification.NewPassword))
                {
                    _notificationService.ShowSuccess(Resources.PasswordHasChanged,true);                    
                }
                else
                {
                    _notificationService.ShowError(Resources.PasswordNotChanged,true);                    
                }
            });
        }

        #endregion

        #region View methods

        /// <summary>
        /// Assigns fresh instances rather than clearing fields, so views bound to UartModel and
        /// SlaveModel see a property change and show empty values.
        /// </summary>
        private void ClearViewModel()
        {
            UartModel = new UartModel();
            SlaveModel = new SlaveModel();
        }

        /// <summary>
        /// Overloads are chosen by the type of the result model, both from initialization and from
        /// the dialog callbacks.
        /// </summary>
        private void UpdateViewModel(UartModel model) => UartModel = model; private void UpdateViewModel(SlaveModel model) => SlaveModel = model;

        #endregion

        #region Notifications to UI

        /// <summary>
        /// The view listens to these requests to show the dialogs; Raise passes the notification
        /// and the callback to run with the result.
        /// </summary>
        public InteractionRequest<UartConfigureNotification> UartConfigureDialogRequest { get; } = new InteractionRequest<UartConfigureNotification>();

        public InteractionRequest<SlaveConfigureNotification> SlaveConfigureDialogRequest { get; } = new InteractionRequest<SlaveConfigureNotification>();

        public InteractionRequest<INotification> ChangePasswordDialogRequest { get; } = new InteractionRequest<INotification>();

        #endregion

        #region Property

        private UartModel _UartModel;
        public UartModel UartModel { get => _UartModel; set => SetProperty(ref _UartModel, value); }

        private SlaveModel _SlaveModel;
        public SlaveModel SlaveModel { get => _SlaveModel; set => SetProperty(ref _SlaveModel, value); }


        #endregion
    }
}
