namespace Telecom.Flowmeter.Modules.Pulse.Components.Settings.Dialogs
{
    using System;
    using System.Windows;
    using Prism.Services.Dialogs;
    using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Components.Base;
    using Telecom.Flowmeter.Services.Modbus;
    using Telecom.Flowmeter.Services.Notification;

    /// <summary>
    /// The slave configure view model.
    /// </summary>
    internal sealed class SlaveConfigureViewModel : BaseSettingsViewModel
    {
        /// <summary>
        /// The _notification service.
        /// </summary>
        private INotificationService _notificationService;

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public SlaveConfigureNotification Parameters => Notification as SlaveConfigureNotification;

        /// <summary>
        /// Initializes a new instance of the <see cref="SlaveConfigureViewModel" /> class.
        /// </summary>
        /// <param name="modbusService">
        /// The modbus service.
        /// </param>
        /// <param name="dialogService">
        /// The dialog Service.
        /// </param>
        /// <param name="notificationService">
        /// The notification service.
        /// </param>
        public SlaveConfigureViewModel(
            IModbus modbusService, 
            IDialogService dialogService, 
            INotificationService notificationService) 
            : base(modbusService, dialogService)
        {
            if (notificationService == null)
            {
                throw new ArgumentNullException("notificationService");
            }

            _notificationService = notificationService;
        }

        /// <summary>
        /// The read execute.
        /// </summary>
        public override async void ReadExecute()
        {
            // The device exchange reports only success or failure. The result decides which
            // notification is shown, and nothing else happens here.
            if (await Parameters.ReadFromDevice())
            {
                _notificationService.ShowSuccess(Properties.Resources.MessageExchangeSuccess, true);
            }
            else
            {
                _notificationService.ShowError(Properties.Resources.MessageExchangeError, true);
            }
        }

        /// <summary>
        /// The write execute.
        /// </summary>
        public override async void WriteExecute()
        {
            // Invalid parameters end the write silently, with no message and no confirmation
            // prompt.
            if (!Parameters.IsValid)
            {
                return;
            }

            // Anything other than Yes, including Cancel or closing the box, aborts before any
            // write is sent to the device.
            if (MessageBox.Show(
                   Properties.Resources.MessageConfirmWriteAction, 
                   Properties.Resources.TitleConfirmWriteAction, 
                   MessageBoxButton.YesNoCancel, 
                   MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            // A failed write only shows the error notification. Nothing is retried.
            if (await Parameters.WriteToDevice())
            {
                _notificationService.ShowSuccess(Properties.Resources.MessageExchangeSuccess, true);
            }
            else
            {
                _notificationService.ShowError(Properties.Resources.MessageExchangeError, true);
            }
        }
    }
}
