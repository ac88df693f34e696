/*
 * Shows the device's port settings and lets the user edit them. When Initializer runs Initialize,
 * the settings are read through a SettingsConfigureNotification and Model is replaced with the
 * result. On a failed read, Model is reset to defaults and an error is shown. UnInitialize clears
 * Model the same way. The configure command opens a dialog over the current Model, and it can run
 * only while the Modbus service reports a connection.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Modules.Splitter.Components.Settings.Notifications;
using Telecom.Flowmeter.Modules.Splitter.Models;
using Telecom.Flowmeter.Modules.Splitter.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.Splitter.Components.Settings
{
    /// <summary>
    /// The splitter page's settings panel: reads the port settings when the device comes online and
    /// opens the configuration dialog, whose confirmed values replace the shown ones.
    /// </summary>
    internal sealed class SettingsComponentViewModel : BindableBase, IDisposable
    {
        private readonly IModbus _modbusService;
        private readonly ILogger _logger;
        private readonly INotificationService _notificationService;
        private SettingsModel _Model = new SettingsModel();

        public SettingsModel Model
        {
            get => _Model;
            set => SetProperty(ref _Model, value);
        }

        public ComponentInitializer Initializer { get; }

        public DelegateCommand CommonConfigureCommand { get; }

        public InteractionRequest<SettingsConfigureNotification> SettingsConfigureDialogRequest { get; } = new InteractionRequest<SettingsConfigureNotification>();

        public SettingsComponentViewModel(IModbus modbusService, ILogger logger, INotificationService notificationService)
        {
            _modbusService = modbusService ?? throw new ArgumentNullException(nameof(modbusService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));

            // Initialize and UnInitialize are handed to ComponentInitializer as its callbacks;
            // this class never calls them itself.
            Initializer = new ComponentInitializer(modbusService, logger, Initialize, UnInitialize);
            // CanExecute reads IsConnected only when the command is queried. That is why
            // Initialize and UnInitialize call RaiseCanExecuteChanged, so the button's state
            // follows the connection.
            CommonConfigureCommand = new DelegateCommand(CommonConfigureExecute, () => _modbusService.IsConnected);
        }

        private async Task<bool> Initialize(CancellationToken cancellationToken)
        {
            using (var notification = new SettingsConfigureNotification(_modbusService, _logger))
            {
                var success = await notification.ReadFromDevice();
                // Cancellation is checked only after the read completes. A cancelled run returns
                // false without changing Model, showing an error or refreshing the command.
                if (cancellationToken.IsCancellationRequested) return false;

                if (success)
                    Model = notification.ResultModel;
                else
                {
                    // Resetting Model to defaults keeps values from an earlier successful read off
                    // the screen once a read fails.
                    Model = new SettingsModel();
                    _notificationService.ShowError(string.Format(Resources.MessageErrorRequestData, Resources.LabelSettings), true);
                }
                CommonConfigureCommand.RaiseCanExecuteChanged();
                return success;
            }
        }

        private Task<bool> UnInitialize(CancellationToken cancellationToken)
        {
            Model = new SettingsModel();
            CommonConfigureCommand.RaiseCanExecuteChanged();
            return Task.FromResult(true);
        }

        private void CommonConfigureExecute()
        {
            // The dialog edits a clone; confirmed values reach Model in place through ResultModel.
            using (var notification = new SettingsConfigureNotification(_modbusService, _logger, Model))
            {
                notification.Title = Resources.TitleCommonConfigure;
                SettingsConfigureDialogRequest.Raise(notification, result => Model = result.ResultModel);
            }
        }

        /// <summary>
        /// Only Initializer is held for disposal here. Each SettingsConfigureNotification is
        /// disposed by its own using block.
        /// </summary>
        public void Dispose() => Initializer.Dispose();
    }
}
