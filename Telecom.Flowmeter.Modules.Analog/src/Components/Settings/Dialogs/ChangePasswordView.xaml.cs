/*
 * Code-behind for the change-password dialog. As the text changes, it copies each of its three
 * password boxes into the matching property of the dialog's notification.
 */
using System.Windows;
using System.Windows.Controls;
using Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications;

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings.Dialogs
{
    public partial class ChangePasswordView : UserControl
    {
        public ChangePasswordView()
        {
            InitializeComponent();
        }

        // PasswordBox.Password cannot be bound, so each box hands its text to the notification.
        private ChangePasswordNotification Notification => (DataContext as ChangePasswordViewModel)?.Notification as ChangePasswordNotification;

        private void OnOldPasswordChanged(object sender, RoutedEventArgs e)
        {
            // Nothing is copied when the DataContext is not a ChangePasswordViewModel or when its
            // Notification is not a ChangePasswordNotification.
            if (Notification != null) Notification.OldPassword = ((PasswordBox)sender).Password;
        }

        private void OnNewPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (Notification != null) Notification.NewPassword = ((PasswordBox)sender).Password;
        }

        private void OnConfirmPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (Notification != null) Notification.ConfirmPassword = ((PasswordBox)sender).Password;
        }
    }
}
