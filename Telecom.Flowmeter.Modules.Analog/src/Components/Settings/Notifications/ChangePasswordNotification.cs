/*
 * Holds the input for changing a user's password and keeps a validity flag up to date as that
 * input changes. The constructor picks whose password is changed. Developers choose from the users
 * of the connected device's type who have a password; every other role is fixed to the signed-in
 * user. Each password setter reruns OnValid, which writes IsValid. The IsValid setter raises both
 * PropertyChanged and IsValidChanged, so listeners can enable or disable confirmation.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Services.Modbus;

#endregion

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications
{
    internal class ChangePasswordNotification : ConfirmationNotifyPropertyChanged, INotifyRules
    {
        #region Events

        /// <summary>
        /// Raised from the IsValid setter on every assignment, even when the new value equals the
        /// old one.
        /// </summary>
        public event EventHandler IsValidChanged;

        #endregion

        #region Private members

        #region --> User input

        private string _OldPassword;
        private string _NewPassword;
        private string _ConfirmPassword;
        private bool _IsValid;
        private IModbus _modbusService;

        #endregion

        #region --> Constructor

        public ChangePasswordNotification(IModbus modbusService, Telecom.Flowmeter.BusinessAccess.ISqliteAccessService sqliteAccessService)
        {
            // _modbusService must be assigned before IsDeveloper is read just below, because that
            // property reaches the auth service through this field.
            _modbusService = modbusService;
            _sqliteAccessService = sqliteAccessService;

            if (IsDeveloper)
            {
                var deviceTypeId = _modbusService.ConnectedDevice.Device.DeviceTypeId;
                // Users is filled only on this branch; for other roles the constructor leaves it
                // unassigned.
                Users = new ObservableCollection<UserModel>(sqliteAccessService.Users.GetAllByDeviceTypeId(deviceTypeId).Where(e => e.HasPassword));
                // When the current user is not in this list, for example when that user has no
                // password, the current user is selected directly.
                SelectedUser = Users.FirstOrDefault(e => e.Id == _modbusService.AuthService.CurrentUser.Identity.User.Id)
                               ?? _modbusService.AuthService.CurrentUser.Identity.User;
            }
            else
            {
                SelectedUser = _modbusService.AuthService.CurrentUser.Identity.User;
            }

            // Runs once so that IsValid starts out false while every password field is still
            // empty.
            OnValid();
        }

        #endregion

        #endregion

        #region Public members

        #region --> Rules

        public Dictionary<string, bool> Rules { get; set; }

        #endregion

        #region --> Access role

        public bool IsDeveloper => _modbusService.AuthService.IsDeveloper;

        #endregion

        #region --> User chooser

        private UserModel _SelectedUser;
        private ISqliteAccessService _sqliteAccessService;
        private ObservableCollection<UserModel> _Users;

        public UserModel SelectedUser
        {
            get => _SelectedUser;
            set
            {
                _SelectedUser = value;
                OnPropertyChanged(() => SelectedUser);
            }
        }

        public ObservableCollection<UserModel> Users
        {
            get => _Users;
            set
            {
                _Users = value;
                OnPropertyChanged(() => Users);
            }
        }


        #endregion


        /// <summary>
        /// A flag that indicates the validation result
        /// </summary>
        public bool IsValid
        {
            get { return _IsValid; }
            set
            {
                _IsValid = value;
                OnPropertyChanged(() => IsValid);

                IsValidChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #region --> User input

        /// <summary>
        /// Old password of the user
        /// </summary>
        public string OldPassword
        {
            get { return _OldPassword; }
            set
            {
                _OldPassword = value;
                // OnValid runs before the change notification, so IsValid already matches the new
                // password when listeners react to it.
                OnValid();
                OnPropertyChanged(() => OldPassword);
            }
        }

        /// <summary>
        /// New password of the user
        /// </summary>
        public string NewPassword
        {
            get { return _NewPassword; }
            set
            {
                _NewPassword = value;
                OnValid();
                OnPropertyChanged(() => NewPassword);
            }
        }

        /// <summary>
        /// Confirmed password
        /// </summary>
        public string ConfirmPassword
        {
            get { return _ConfirmPassword; }
            set
            {
                _ConfirmPassword = value;
                OnValid();
                OnPropertyChanged(() => ConfirmPassword);
            }
        }

        /// <summary>
        /// Validates content
        /// </summary>
        private void OnValid()
        {
            var valid = false;

            // A developer may set a password without the old one, so OldPassword is required only
            // for other roles.
            if (IsDeveloper)
            {
                valid = !(string.IsNullOrEmpty(NewPassword) | string.IsNullOrEmpty(ConfirmPassword));
            }
            else
            {
                valid = !(string.IsNullOrEmpty(OldPassword) | string.IsNullOrEmpty(NewPassword) | string.IsNullOrEmpty(ConfirmPassword));
            }

            if (valid)
            {
                // Reached only when both strings are non-empty, so NewPassword cannot be null
                // here. The comparison is ordinal and case-sensitive: "Abc" against "abc" leaves
                // valid false.
                valid &= NewPassword.Equals(ConfirmPassword);
            }

            IsValid = valid;
        }

        #endregion

        #endregion
    }
}
