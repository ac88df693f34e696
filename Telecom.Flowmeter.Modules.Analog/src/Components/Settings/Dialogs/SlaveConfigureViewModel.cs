/*
 * Handles the slave configuration dialog. Reading and writing are left to the
 * SlaveConfigureNotification, and each outcome is reported through the notification service. A
 * write goes ahead only if the notification is valid and the user explicitly picks Yes.
 */
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
using Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications;
using Telecom.Flowmeter.Modules.Analog.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using System;
using System.Windows;

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings.Dialogs
{
    internal sealed class SlaveConfigureViewModel : BaseSettingsViewModel
    {
        private INotificationService _notificationService;

        public SlaveConfigureNotification Parameters => Notification as SlaveConfigureNotification;

        public SlaveConfigureViewModel(
            IModbus modbusService,
            IDialogService dialogService,
            INotificationService notificationService)
            : base(modbusService, dialogService)
        {
            if (notificationService == null)
            {
                throw new ArgumentNullException(nameof(notificationService));
            }

            _notificationService = notificationService;
        }

        public override async void ReadExecute()
        {
            // ReadFromDevice returns true on success, and its result picks the success or error
            // notification.
            if (await Parameters.ReadFromDevice())
            {
                _notificationService.ShowSuccess(Resources.MessageExchangeSuccess, true);
            }
            else
            {
                _notificationService.ShowError(Resources.MessageExchangeError, true);
            }
        }

        public override async void WriteExecute()
        {
            if (!Parameters.IsValid)
            {
                return;
            }

            // Both No and Cancel, and closing the box, abandon the write without contacting the
            // device.
            if (MessageBox.Show(
                Resources.MessageConfirmWriteAction,
                Resources.TitleConfirmWriteAction,
                MessageBoxButton.YesNoCancel,
                MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            if (await Parameters.WriteToDevice())
            {
                _notificationService.ShowSuccess(Resources.MessageExchangeSuccess, true);
            }
            else
            {
                _notificationService.ShowError(Resources.MessageExchangeError, true);
            }
        }
    }
}
