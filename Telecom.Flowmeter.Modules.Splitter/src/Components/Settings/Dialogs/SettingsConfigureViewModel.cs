/*
 * Dialog view model over a SettingsConfigureNotification. The read and write commands hand the
 * device exchange to that notification and turn its boolean result into a success or an error
 * message. The Modbus and dialog services go to BaseSettingsViewModel, and Notification is
 * inherited and cast by Parameters.
 */
using System;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Modules.Splitter.Components.Settings.Notifications;
using Telecom.Flowmeter.Modules.Splitter.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.Splitter.Components.Settings.Dialogs
{
    /// <summary>
    /// The port settings dialog: reads the settings again or writes the edited ones, reporting
    /// the outcome.
    /// </summary>
    internal sealed class SettingsConfigureViewModel : BaseSettingsViewModel
    {
        private readonly INotificationService _notificationService;

        /// <summary>
        /// The as-cast gives null unless Notification is a SettingsConfigureNotification, which
        /// both Execute methods require.
        /// </summary>
        public SettingsConfigureNotification Parameters => Notification as SettingsConfigureNotification;

        public SettingsConfigureViewModel(IModbus modbusService, IDialogService dialogService, INotificationService notificationService)
            : base(modbusService, dialogService)
        {
            // A missing service fails at construction rather than on the first exchange.
            _notificationService = notificationService ?? throw new ArgumentNullException(nameof(notificationService));
        }

        /// <summary>
        /// async void, so the command returns at the first await, and the message follows once
        /// ReadFromDevice completes.
        /// </summary>
        public override async void ReadExecute()
        {
            if (await Parameters.ReadFromDevice())
                _notificationService.ShowSuccess(Resources.MessageExchangeSuccess, true);
            else
                _notificationService.ShowError(Resources.MessageExchangeError, true);
        }

        /// <summary>
        /// Same flow for writing: WriteToDevice's result alone picks the success or error message.
        /// </summary>
        public override async void WriteExecute()
        {
            if (await Parameters.WriteToDevice())
                _notificationService.ShowSuccess(Resources.MessageExchangeSuccess, true);
            else
                _notificationService.ShowError(Resources.MessageExchangeError, true);
        }
    }
}
