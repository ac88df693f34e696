/*
 * Holds the state of the change-password dialog and decides when its input may be submitted. The
 * constructor picks the user whose password will change. A developer chooses from the users with a
 * password that are stored locally for the connected device's type; anyone else is tied to the
 * signed-in user. Each password setter reruns OnValid, which recomputes IsValid and raises
 * IsValidChanged, so the dialog's confirm action can follow the typing. The caller reads
 * SelectedUser and NewPassword after confirmation; OldPassword is only checked for being non-empty
 * and is never compared with anything here.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.Pulse.Components.Settings.Dialogs
{
    internal class ChangePasswordNotification : ConfirmationNotifyPropertyChanged, INotifyRules
    {
        public ChangePasswordNotification(IModbus modbusService, ISqliteAccessService sqliteAccessService)
        {
            _modbusService = modbusService;
            _sqliteAccessService = sqliteAccessService;

            if (IsDeveloper)// If it is a developer, we can show all the user privileges for any connected device from the local database
            {
                var deviceId = _modbusService.ConnectedDevice.Device.DeviceTypeId;
                // Users without a password are left out of the choice, and the list is limited to
                // the connected device's type id.
                Users = new ObservableCollection<UserModel>(_sqliteAccessService.Users.GetAllByDeviceTypeId(deviceId).Where(e => e.HasPassword));
                // When the current user is not in this list, for example when that user has no
                // password, the current user is selected directly.
                SelectedUser = Users.FirstOrDefault(e => e.Id == _modbusService.AuthService.CurrentUser.Identity.User.Id)
                               ?? _modbusService.AuthService.CurrentUser.Identity.User;
            }
            else
            {
                SelectedUser = _modbusService.AuthService.CurrentUser.Identity.User;
            }

            // Runs the rules once so IsValid and IsValidChanged match the empty starting fields;
            // with every password still null the result is false.
            OnValid();
        }

        public Dictionary<string, bool> Rules { get; set; }

        /// <summary>
        /// Read live from the auth service, so OnValid applies the rule set for the current role
        /// each time it runs.
        /// </summary>
        public bool IsDeveloper => _modbusService.AuthService.IsDeveloper;

        public UserModel SelectedUser { get => _SelectedUser; set { _SelectedUser = value; OnPropertyChanged(() => SelectedUser); } }

        public ObservableCollection<UserModel> Users { get => _Users; set { _Users = value; OnPropertyChanged(() => Users); } }

        /// <summary>
        /// The setter notifies and raises IsValidChanged on every assignment, even when the value
        /// has not changed.
        /// </summary>
        public bool IsValid { get => _IsValid; set { _IsValid = value; OnPropertyChanged(() => IsValid); IsValidChanged?.Invoke(this, System.EventArgs.Empty); } }

        public event System.EventHandler IsValidChanged;

        /// <summary>
        /// OnValid runs before the property notification, so IsValidChanged fires before the change
        /// to OldPassword is announced.
        /// </summary>
        public string OldPassword { get => _OldPassword; set { _OldPassword = value; OnValid(); OnPropertyChanged(() => OldPassword); } }

        public string NewPassword { get => _NewPassword; set { _NewPassword = value; OnValid(); OnPropertyChanged(() => NewPassword); } }

        public string ConfirmPassword { get => _ConfirmPassword; set { _ConfirmPassword = value; OnValid(); OnPropertyChanged(() => ConfirmPassword); } }

        /// <summary>
        /// Developers skip the old password; everyone else needs all three fields. The
        /// non-short-circuit &amp; evaluates every check. Only when all required fields are
        /// non-empty are the new and confirmation passwords compared, using case-sensitive ordinal
        /// equality: "abc" with "abC" gives false, "abc" with "abc" gives true.
        /// </summary>
        private void OnValid()
        {
            var result = false;
            if (IsDeveloper)
            {
                result = !string.IsNullOrEmpty(NewPassword) & !string.IsNullOrEmpty(ConfirmPassword);
            }
            else
            {
                result = !string.IsNullOrEmpty(OldPassword) & !string.IsNullOrEmpty(NewPassword) & !string.IsNullOrEmpty(ConfirmPassword);
            }

            if (result)
                result &= NewPassword.Equals(ConfirmPassword);

            IsValid = result;
        }

        private string _OldPassword;

        private string _NewPassword;

        private string _ConfirmPassword;

        private bool _IsValid;

        private IModbus _modbusService;

        private ISqliteAccessService _sqliteAccessService;

        private ObservableCollection<UserModel> _Users;

        private UserModel _SelectedUser;
    }
}
