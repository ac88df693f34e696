namespace Telecom.Flowmeter.Modules.Pulse.Components.Settings.Dialogs
{
    using System;
    using System.Windows;
    using Prism.Commands;
    using Prism.Interactivity.InteractionRequest;
    using Prism.Mvvm;
    using Telecom.Flowmeter.Services.Modbus;
    using Telecom.Flowmeter.Services.Notification;

    /// <summary>
    /// The change password view model.
    /// </summary>
    internal class ChangePasswordViewModel : BindableBase, IInteractionRequestAware
    {
        /// <summary>
        /// The _notification.
        /// </summary>
        private ChangePasswordNotification _notification;

        /// <summary>
        /// The _modbus service.
        /// </summary>
        private IModbus _modbusService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePasswordViewModel" /> class.
        /// </summary>
        /// <param name="modbusService">
        /// The modbus service.
        /// </param>
        public ChangePasswordViewModel(IModbus modbusService)
        {
            _modbusService = modbusService;

            CancelCommand = new DelegateCommand(CancelExecute);
            AcceptCommand =
                new DelegateCommand(
                    AcceptExecute,
                    () =>
                        { 
                            // Accept stays disabled until a ChangePasswordNotification is attached
                            // and reports itself valid. IsValidChanged re-runs this check.
                            ChangePasswordNotification notification = Notification as ChangePasswordNotification;
                            return notification != null && notification.IsValid;
                        });
        }

        /// <summary>
        /// Cancel command notification.
        /// </summary>
        private void CancelExecute()
        {
            // Confirmed set to false tells the requester that the change was declined.
            _notification.Confirmed = false;
            FinishInteraction?.Invoke();
        }

        /// <summary>
        /// Accept command execution.
        /// </summary>
        private void AcceptExecute()
        {
            ChangePasswordNotification notification = Notification as ChangePasswordNotification;
            // Developer sessions are confirmed without any old-password check.
            if (_modbusService.AuthService.IsDeveloper)
            {
                _notification.Confirmed = true;
                FinishInteraction?.Invoke();
                return;
            }

            // Проверка валидности действительного пароля.
            if (notification.IsValid)
            {
                string login = _modbusService.AuthService.CurrentUser.Identity.User.Login;
                // The old password is hashed together with the current user's login, so the same
                // text entered under another login gives a different hash.
                string hash = _modbusService.AuthService.CalculateHash(login, notification.OldPassword);

                // Only an exact match with the stored hash confirms and closes the dialog.
                // Otherwise the dialog stays open with a warning so the user can retry.
                if (_modbusService.AuthService.CurrentUser.Identity.PasswordHash.Equals(hash))
                {
                    _notification.Confirmed = true;
                    FinishInteraction?.Invoke();
                    return;
                }

                MessageBox.Show(
                    Properties.Resources.ValidOldPassword,
                    Properties.Resources.ChangePassword,
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }
        }

        #region Command properties

        /// <summary>
        /// Gets the AcceptCommand.
        /// </summary>
        public DelegateCommand AcceptCommand { get; private set; }

        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        public DelegateCommand CancelCommand { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// The notification_ is valid changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void Notification_IsValidChanged(object sender, EventArgs e)
        {
            AcceptCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Implementation of IInteractionRequestAware

        /// <summary>
        /// Gets or sets the notification.
        /// </summary>
        public INotification Notification
        {
            get
            {
                return _notification;
            }

            set
            {
                // A value of any other type is ignored, and the previous notification stays in
                // place.
                if (value is ChangePasswordNotification)
                {
                    SetProperty(ref _notification, value as ChangePasswordNotification);
                    // Subscribing keeps Accept's enabled state in step with later validity changes
                    // of this notification.
                    _notification.IsValidChanged += Notification_IsValidChanged;
                    // Re-evaluated at once, because the newly assigned notification may already be
                    // valid.
                    AcceptCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the finish interaction.
        /// </summary>
        public Action FinishInteraction { get; set; }

        #endregion
    }
}
