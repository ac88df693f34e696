/*
 * Runs the login dialog: the user picks a login from a device type's users, types a password, and
 * both are handed back to the caller. OnDialogOpened reads the "deviceType" parameter, and Init
 * fills Users and preselects the first entry. Setting SelectedUser or Password recomputes IsValid.
 * The IsValid setter raises IsValidChanged, and Notification_IsValidChanged turns that into
 * AcceptCommand.RaiseCanExecuteChanged, so the Accept button follows validity. Key presses on a
 * ComboBox jump to a user by initial letter, while other key presses refresh the Caps Lock
 * indicator and the input-language label.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Validations;

namespace Telecom.Flowmeter.Modules.AllDevices.ViewModels
{
    internal class AuthenticationViewModel : BindableBase, IDialogAware, INotifyRules
    {
        #region Fields

        private string _UserName;
        private string _Password;
        private bool _IsValid;
        private ObservableCollection<UserModel> _Users;
        private UserModel _SelectedUser;
        private ISqliteAccessService _sqliteAccessService;
        private string _LangLayout;

        /// <summary>
        /// Reset to empty whenever a different ComboBox receives a key; nothing in this class
        /// appends to it.
        /// </summary>
        private string _inputKeys;

        /// <summary>
        /// Last ComboBox that received a key press, compared by reference to detect a switch to
        /// another one.
        /// </summary>
        private ComboBox _changedComboBox;

        private DelegateCommand _AcceptCommand;
        private DelegateCommand _CancelCommand;
        private DelegateCommand<KeyEventArgs> _KeyDownCommand;
        #endregion
        #region ctor

        public AuthenticationViewModel(ISqliteAccessService sqliteAccessService )
        {
            _sqliteAccessService = sqliteAccessService;
            CancelCommand = new DelegateCommand(CancelExecute);
            // The predicate is read again each time RaiseCanExecuteChanged is called, so Accept is
            // enabled exactly while IsValid is true.
            AcceptCommand = new DelegateCommand(AcceptExecute, () => IsValid);

            KeyDownCommand = new DelegateCommand<KeyEventArgs>(KeyDownExecute);

            IsValidChanged += Notification_IsValidChanged;
            
        }
        #endregion


        #region Commands

        public DelegateCommand AcceptCommand
        {
            get => _AcceptCommand;
            private set => SetProperty(ref _AcceptCommand, value);
        }


        public DelegateCommand CancelCommand
        {
            get => _CancelCommand;
            private set => SetProperty(ref _CancelCommand, value);
        }


        public DelegateCommand<KeyEventArgs> KeyDownCommand
        {
            get => _KeyDownCommand;
            private set => SetProperty(ref _KeyDownCommand, value);
        }

        #endregion

        #region Props

        public string InputKeys
        {
            get => _inputKeys;
            set => SetProperty(ref _inputKeys, value);
        }

        public ComboBox ChangedComboBox
        {
            get => _changedComboBox;
            set => SetProperty(ref _changedComboBox, value);
        }

        #endregion
        private  void Notification_IsValidChanged(object sender, EventArgs e)
        {
            // Makes bound controls query the CanExecute lambda again, picking up the new IsValid.
            AcceptCommand.RaiseCanExecuteChanged();
        }

        #region IDialogAware

        private  void Init(DeviceTypeModel deviceType)
        {
            // Copies the device type's users into a new collection for the ComboBox; a null
            // deviceType throws here.
            Users = new ObservableCollection<UserModel>(deviceType.Users);
            // An empty user list yields null, and the SelectedUser setter then sets IsValid to
            // false.
            SelectedUser = Users.FirstOrDefault();
        }

        private  void CancelExecute()
        {
            RequestClose(new DialogResult(ButtonResult.Cancel));
        }

        private  void AcceptExecute()
        {
            // Repeats the CanExecute check for callers that execute the command without consulting
            // it.
            if (!IsValid)
                return;

            DialogParameters parameters = new DialogParameters();
            // The caller reads the result back under the keys "user" and "password".
            parameters.Add("user", SelectedUser);
            parameters.Add("password", Password);

            RequestClose(new DialogResult(ButtonResult.OK, parameters));
        }

        /// <summary>
        /// Parameterless variant that only refreshes the Caps Lock indicator and the layout label,
        /// the same work as the non-ComboBox branch of the overload below.
        /// </summary>
        private  void KeyDownExecute()
        {
            // KeyStates is a flags value, so masking with Toggled ignores whether the key is also
            // held down.
            if ((Keyboard.GetKeyStates(Key.Capital) & KeyStates.Toggled) == KeyStates.Toggled)
                IsCapsLockOn = Visibility.Visible;
            else
                IsCapsLockOn = Visibility.Collapsed;

            // Keeps the text before the first space, e.g. "English (United States)" becomes
            // "English".
            LangLayout = InputLanguageManager.Current.CurrentInputLanguage.DisplayName.Split(' ')[0];
        }


        private  void KeyDownExecute(KeyEventArgs args)
        {
            // Проверка принадлежит ли источник события ComboBox
            if (args != null && args.Source is ComboBox)
            {
                // Проверяем был ли изменен ComboBox и заменяем его если да
                if (ChangedComboBox != (ComboBox) args.Source)
                {
                    ChangedComboBox = (ComboBox) args.Source;

                    InputKeys = "";
                } 

                // Only D, S, A and O are mapped. If the matching login is absent, FirstOrDefault
                // gives null, the selection is cleared, and IsValid becomes false.
                switch (args.Key) 
                {
                    case Key.D  : SelectedUser = Users.Where(user => user.Login == "Developer").FirstOrDefault(); break; 
                    case Key.S  : SelectedUser = Users.Where(user => user.Login == "Service").FirstOrDefault(); break; 
                    case Key.A  : SelectedUser = Users.Where(user => user.Login == "AuthorizedOperator").FirstOrDefault(); break; 
                    case Key.O  : SelectedUser = Users.Where(user => user.Login == "Operator").FirstOrDefault(); break; 
                                        
                }
            }
            else
            {
                // Reached for a null argument or any source other than a ComboBox.
                if ((Keyboard.GetKeyStates(Key.Capital) & KeyStates.Toggled) == KeyStates.Toggled)
                    IsCapsLockOn = Visibility.Visible;
                else
                    IsCapsLockOn = Visibility.Collapsed;

                LangLayout = InputLanguageManager.Current.CurrentInputLanguage.DisplayName.Split(' ')[0];

            }
            
        }

        public  bool CanCloseDialog()
        {
            // Closing is never blocked.
            return true;
        }

        public  void OnDialogClosed()
        {
            // The handler is detached before AcceptCommand is set to null, so a later IsValid
            // change cannot call RaiseCanExecuteChanged on null.
            IsValidChanged -= Notification_IsValidChanged;
            KeyDownCommand = null;
            CancelCommand = null;
            AcceptCommand = null;
            _sqliteAccessService = null;
        }

        public  void OnDialogOpened(IDialogParameters parameters)
        {
            // Key name under which the opener passes the device type whose users are listed.
            DeviceTypeModel deviceType = parameters.GetValue<DeviceTypeModel>("deviceType");

            Init(deviceType);
        }

        public  string Title => Properties.Resources.Login;

        #endregion

        #region Props
        public ObservableCollection<UserModel> Users
        {
            get => _Users;
            set => SetProperty(ref _Users, value);
        }

        public UserModel SelectedUser
        {
            get => _SelectedUser;
            set
            {
                // The field is stored first so the checks below read the new user.
                SetProperty(ref _SelectedUser, value);
                if (_SelectedUser != null)
                {
                    // A user that needs a password is valid only once Password is non-empty; an
                    // already typed password is kept across the switch.
                    if (_SelectedUser.HasPassword)
                    {
                        if (string.IsNullOrEmpty(Password))
                        {
                            IsValid = false;
                        }
                        else
                        {
                            IsValid = true;
                        }
                    }
                    else
                    {
                        // Clearing Password runs its setter, which also sets IsValid to true for
                        // a user without a password.
                        Password = string.Empty;
                        IsValid = true;
                    }

                }
                else
                {
                    // With no user selected, Accept stays disabled.
                    IsValid = false;
                }
            }
        }

        public string Password
        {
            get => _Password;
            set
            {
                // Stored before validation, so the check below sees the new password.
                SetProperty(ref _Password, value);
                if (SelectedUser != null)
                {
                    // True when the role needs no password, or when the password is non-empty.
                    IsValid = !SelectedUser.HasPassword || !string.IsNullOrEmpty(Password);
                }
                else
                {
                    IsValid = false;
                }
            }
        }

        public string UserName
        {
            get => _UserName;
            set => SetProperty(ref _UserName, value);
        }

        public event EventHandler IsValidChanged;

        /// <summary>
        /// Not assigned in this class.
        /// </summary>
        public Dictionary<string, bool> Rules { get; set; }

        public bool IsValid
        {
            get => _IsValid;
            set
            {
                // IsValidChanged fires on every assignment, even when SetProperty finds the value
                // unchanged.
                SetProperty(ref _IsValid, value);
                IsValidChanged?.Invoke(this, EventArgs.Empty);
            }
            
        }

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// The Caps Lock hint stays hidden until the first key press is handled.
        /// </summary>
        private Visibility _isCapsLockOn = Visibility.Collapsed;

        public Visibility IsCapsLockOn
        {
            get => _isCapsLockOn;
            set
            {
                SetProperty(ref _isCapsLockOn, value);
            }
        }

        public string LangLayout
        {
            get => _LangLayout;
            set => SetProperty(ref _LangLayout, value);
        }

        #endregion
    }
}
