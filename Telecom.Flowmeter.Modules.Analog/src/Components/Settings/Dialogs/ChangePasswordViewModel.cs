/*
 * Backs the change-password dialog. It receives a ChangePasswordNotification through the
 * Notification setter and enables AcceptCommand only while that notification reports IsValid.
 * Accepting confirms at once for a developer account. For any other account it hashes the typed
 * old password with the current user's login and compares the result with the stored hash. A match
 * sets Confirmed and closes the dialog through FinishInteraction, and a mismatch shows an error
 * box and keeps the dialog open. Cancel clears Confirmed and closes, and the code that raised the
 * dialog reads Confirmed afterwards.
 */
using System;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;
using Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications;
using Telecom.Flowmeter.Modules.Analog.Properties;
using Telecom.Flowmeter.Services.Modbus;
using System.Windows;

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings.Dialogs
{
    internal class ChangePasswordViewModel : BindableBase, IInteractionRequestAware
    {
        private ChangePasswordNotification _notification;
        private IModbus _modbusService;

        public ChangePasswordViewModel(IModbus modbusService)
        {
            _modbusService = modbusService;

            CancelCommand = new DelegateCommand(CancelExecute);
            // CanExecute stays false until a ChangePasswordNotification has been assigned, so the
            // button is disabled until the dialog hands one over.
            AcceptCommand = new DelegateCommand(AcceptExecute,
                () => Notification is ChangePasswordNotification notification && notification.IsValid);
        }

        private void CancelExecute()
        {
            _notification.Confirmed = false;

            FinishInteraction?.Invoke();
        }

        private void AcceptExecute()
        {
            ChangePasswordNotification notification = Notification as ChangePasswordNotification;

            // Developer accounts skip the old-password check and are confirmed even when the form
            // is not valid.
            if (_modbusService.AuthService.IsDeveloper)
            {
                _notification.Confirmed = true;
                FinishInteraction?.Invoke();

                return;
            }

            if (notification.IsValid)
            {
                string userName = _modbusService.AuthService.CurrentUser.Identity.User.Login;

                // The hash takes both the login and the password, so the same password under
                // another login gives a different hash.
                if (_modbusService.AuthService.CurrentUser.Identity.PasswordHash.Equals(
                    _modbusService.AuthService.CalculateHash(userName, notification.OldPassword)))
                {
                    _notification.Confirmed = true;
                    FinishInteraction?.Invoke();
                }
                else
                {
                    MessageBox.Show(Resources.ValidOldPassword,
                        Resources.ChangePassword,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
            }
        }

        public DelegateCommand AcceptCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }

        public INotification Notification
        {
            get => _notification;
            set
            {
                // Values of any other type are ignored, and the previous notification stays in
                // place.
                if (value is ChangePasswordNotification notification)
                {
                    SetProperty(ref _notification, value as ChangePasswordNotification);

                    // Re-queries CanExecute whenever the notification's validity changes, so the
                    // accept button follows the form as it is edited.
                    _notification.IsValidChanged += Notification_IsValidChanged;

                    AcceptCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private void Notification_IsValidChanged(object sender, EventArgs e)
        {
            AcceptCommand.RaiseCanExecuteChanged();
        }

        public Action FinishInteraction { get; set; }
    }
}
