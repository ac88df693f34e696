/*
 * Holds the external display's configuration and keeps it in step with the device connection.
 * Initialize and UnInitialize are handed to ComponentInitializer as its callbacks: the first reads
 * the configuration through a short-lived ConfigurationDataProvider, the second resets to an empty
 * model. Both re-query the configure command, which is enabled only while the Modbus service
 * reports a connection. Disposing the view model disposes the initializer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Dialogs;
using Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Notifications;
using Telecom.Flowmeter.Modules.ExternalDisplay.Models;
using Telecom.Flowmeter.Modules.ExternalDisplay.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings
{
    /// <summary>
    /// The external display page: reads the display's configuration when the device comes online
    /// and opens the configuration dialog, which updates the shown configuration in place.
    /// </summary>
    internal sealed class SettingsComponentViewModel : BindableBase, IDisposable
    {
        private readonly IModbus _modbusService;
        private readonly ILogger _logger;
        private readonly INotificationService _notificationService;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Starts as an empty model so bindings have an object before the first read.
        /// </summary>
        private ConfigurationModel _Configuration = new ConfigurationModel();

        public ConfigurationModel Configuration
        {
            get => _Configuration;
            set => SetProperty(ref _Configuration, value);
        }

        public ComponentInitializer Initializer { get; }

        public DelegateCommand CommonConfigureCommand { get; }

        public SettingsComponentViewModel(IModbus modbusService, ILogger logger, INotificationService notificationService, IDialogService dialogService)
        {
            _modbusService = modbusService ?? throw new ArgumentNullException(nameof(modbusService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));

            Initializer = new ComponentInitializer(modbusService, logger, Initialize, UnInitialize);
            CommonConfigureCommand = new DelegateCommand(CommonConfigureExecute, () => _modbusService.IsConnected);
        }

        private async Task<bool> Initialize(CancellationToken cancellationToken)
        {
            ConfigurationModel configuration = null;
            try
            {
                // The provider is disposed after each read, also when the read throws.
                using (var dataProvider = new ConfigurationDataProvider(_modbusService, _logger))
                    configuration = await dataProvider.ReadFromDevice();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
            }
            // Checked after the read, so a cancelled pass leaves Configuration untouched and
            // returns false, even when the read succeeded.
            if (cancellationToken.IsCancellationRequested) return false;

            // A failed read, thrown or null, shows an error and falls back to an empty model.
            // Configuration is therefore never null, and the return value alone tells whether
            // device data arrived.
            if (configuration == null)
                _notificationService.ShowError(Resources.MessageErrorRequestData, true);
            Configuration = configuration ?? new ConfigurationModel();
            // The connection state may have changed, so the command's enabled state is asked
            // again.
            CommonConfigureCommand.RaiseCanExecuteChanged();
            return configuration != null;
        }

        private Task<bool> UnInitialize(CancellationToken cancellationToken)
        {
            Configuration = new ConfigurationModel();
            CommonConfigureCommand.RaiseCanExecuteChanged();
            return Task.FromResult(true);
        }

        private void CommonConfigureExecute()
        {
            // The dialog receives this Configuration object itself, so the result callback has
            // nothing to copy back and ignores how the dialog closed.
            var parameters = new DialogParameters { { "configuration", Configuration } };
            _dialogService.ShowDialog(nameof(ConfigurationView), parameters, _ => { });
        }

        public void Dispose() => Initializer.Dispose();
    }
}
