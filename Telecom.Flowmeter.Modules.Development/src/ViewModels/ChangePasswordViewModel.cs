/*
 * A view model for the password-change dialog, which checks input but does not store the password
 * itself. A developer may pick any user of the connected device's type who already has a password,
 * and needs only the new and confirming passwords. Other users change their own password and must
 * also enter the old one, which is checked against the stored hash. Each password setter reruns
 * validation, which sets IsValid and raises IsValidChanged, which in turn refreshes whether the
 * Accept command can run. On success the dialog closes with OK and hands the login and the new
 * password to the caller.
 */
namespace Telecom.Flowmeter.Modules.Development.ViewModels
{
    using System;
    using System.Collections.Generic;
    using Prism.Mvvm;
    using Prism.Services.Dialogs;
    using Prism.Commands;
    using System.Linq;

    using Telecom.Flowmeter.Common.Events;
    using Telecom.Flowmeter.BusinessAccess;
    using System.Windows;
    using Telecom.Flowmeter.Common.Validations;
    using Telecom.Flowmeter.BusinessAccess.Models;
    using System.Collections.ObjectModel;
    using Telecom.Flowmeter.Services.Modbus;

    class ChangePasswordViewModel : BindableBase, IDialogAware, INotifyRules
    {
        private string _OldPassword;
        private string _NewPassword;
        private string _ConfirmPassword;
        private bool _IsValid;
        private ISqliteAccessService _sqliteAccessService;
        private ObservableCollection<UserModel> _Users;
        private UserModel _SelectedUser;
        private IModbus _modbusService;

        public event EventHandler IsValidChanged;

        public ChangePasswordViewModel(IModbus modbusService, ISqliteAccessService sqliteAccessService)
        {
            _modbusService = modbusService;
            _sqliteAccessService = sqliteAccessService;
            // This handler keeps Accept's enabled state in step with IsValid; it is removed again
            // in OnDialogClosed.
            IsValidChanged += Notification_IsValidChanged;
            CancelCommand = new DelegateCommand(CancelExecute);
            AcceptCommand = new DelegateCommand(AcceptExecute, () => IsValid);
            // Init needs an authenticated current user, and in developer mode also a connected
            // device, since it reads both without checks.
            Init();
        }
        void Init()
        {
            if (IsDeveloper)
            {
                int deviceTypeId = _modbusService.ConnectedDevice.Device.DeviceTypeId;
                // Only users with a password for this device type are offered.
                Users = new ObservableCollection<UserModel>(_sqliteAccessService.Users.GetAllByDeviceTypeId(deviceTypeId).Where(a => a.HasPassword));
                // When the logged-in user is not in this list, for example when that user has no
                // password, the logged-in user is selected directly.
                SelectedUser = Users.FirstOrDefault(a => a.Id == _modbusService.AuthService.CurrentUser.Identity.User.Id)
                               ?? _modbusService.AuthService.CurrentUser.Identity.User;
            }
            else
                SelectedUser = _modbusService.AuthService.CurrentUser.Identity.User;
            // All password fields are still null here, so IsValid starts false and Accept starts
            // disabled.
            OnValid();
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            IsValidChanged -= Notification_IsValidChanged;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
        public string Title { get { return Properties.Resources.ChangePassword; } }
        public Dictionary<string, bool> Rules { get; set; }
        public bool IsDeveloper
        {
            get
            {
                return _modbusService.AuthService.IsDeveloper;
            }
        }
        public UserModel SelectedUser { get {
                return _SelectedUser;
            }
            set {
                SetProperty(ref _SelectedUser, value);
            }
        }
        public ObservableCollection<UserModel> Users
        {
            get
            {
                return _Users;
            }
            set
            {
                SetProperty(ref _Users, value);
            }
        }

        public bool IsValid
        {
            get { return _IsValid; }
            // The event is raised on every assignment, even when the value is unchanged, so
            // Accept's can-execute state is re-queried after each keystroke.
            set { SetProperty(ref _IsValid, value); IsValidChanged?.Invoke(this, EventArgs.Empty); }
        }

        public string OldPassword
        {
            get
            {
                return _OldPassword;
            }
            set
            {
                // The setter assigns the value first so that OnValid sees it, then notifies the
                // view.
                _OldPassword = value; OnValid(); RaisePropertyChanged();
            }
        }

        public string NewPassword
        {
            get
            {
                return _NewPassword;

            }
            set
            {
                _NewPassword = value; OnValid(); RaisePropertyChanged();
            }
        }

        public string ConfirmPassword
        {
            get
            {
                return _ConfirmPassword;
            }
            set
            {
                _ConfirmPassword = value; OnValid(); RaisePropertyChanged();
            }
        }

        public DelegateCommand AcceptCommand { get; private set;}

        public DelegateCommand CancelCommand { get; private set; }

        public event Action<IDialogResult> RequestClose;

        void Notification_IsValidChanged(object sender, EventArgs e)
        {
            AcceptCommand.RaiseCanExecuteChanged();
        }

        void OnValid()
        {
            bool result = false;
            if (IsDeveloper)
            {
                // Developers are not asked for the old password, so only the new and confirming
                // fields are required.
                result = !string.IsNullOrEmpty(NewPassword) & !string.IsNullOrEmpty(ConfirmPassword);
            }
            else
            {
                result = !string.IsNullOrEmpty(OldPassword) & !string.IsNullOrEmpty(NewPassword) & !string.IsNullOrEmpty(ConfirmPassword);
            }
            if (result)
            {
                // This runs only when both fields are non-empty, so NewPassword is not null here.
                // The comparison is ordinal and case-sensitive: "abc" against "abC" gives false.
                result &= NewPassword.Equals(ConfirmPassword);
            }
            IsValid = result;
        }
        void CancelExecute()
        {
            RequestClose(new DialogResult(ButtonResult.Cancel));
        }
        void AcceptExecute()
        {
            DialogParameters dialogParameters = new DialogParameters();
            // The new password is passed on in plain text, and whoever receives the OK result does
            // the saving.
            dialogParameters.Add("login", SelectedUser.Login);
            dialogParameters.Add("password", NewPassword);
            // The developer path closes without rechecking IsValid and relies on the command being
            // disabled while the input is invalid.
            if (_modbusService.AuthService.IsDeveloper)
            {
                RequestClose(new DialogResult(ButtonResult.OK, dialogParameters));
            }
            else
            {
                if (IsValid)
                {
                    string login = _modbusService.AuthService.CurrentUser.Identity.User.Login;
                    // The hash is built from the current user's login, which in this branch is
                    // also the selected user.
                    var passwordHash = _modbusService.AuthService.CalculateHash(login, OldPassword);
                    // If the hash does not match, an error is shown and the dialog stays open so
                    // the user can retry.
                    if (_modbusService.AuthService.CurrentUser.Identity.PasswordHash.Equals(passwordHash))
                    {
                        RequestClose(new DialogResult(ButtonResult.OK, dialogParameters));
                    }
                    else
                        MessageBox.Show(Properties.Resources.ValidOldPassword, Properties.Resources.ChangePassword, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
    }
}
