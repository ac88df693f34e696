/*
 * Edits Modbus Ethernet connection settings in a dialog and returns them as an
 * EthernetSettingModel. The constructor's Init fills defaults and the choice lists: slave
 * addresses 1 to 247, and the TCP and RTU protocols. OnDialogOpened may then overwrite them from a
 * "profile" parameter. Digits typed while a ComboBox has focus are collected in InputKeys, and for
 * the ComboBox named "cbSlaveAddress" they select the matching address. Accept packs the current
 * values under "ethernetSetting"; Accept's availability follows IsValid through IsValidChanged and
 * RaiseCanExecuteChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;
using Prism.Commands;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.AllDevices.ViewModels
{
    internal class EthernetConnectionViewModel : BindableBase, IDialogAware, INotifyRules
    {
        #region Fields
        private string _Address;
        private int _Timeout;
        private int _Port;
        private byte _SlaveAddressSelected;
        private ProtocolEnum _ProtocolSelected;
        private ObservableCollection<byte> _SlavesAddresses;
        private ObservableCollection<ProtocolEnum> _Protocols;

        private bool _IsValid;

        private DelegateCommand _AcceptCommand;
        private DelegateCommand _CancelCommand;
        /// <summary>
        /// Digits typed into the current ComboBox, cleared when focus moves to another ComboBox or
        /// on Delete.
        /// </summary>
        private string _inputKeys;
        private ComboBox _changedComboBox;
        private DelegateCommand<KeyEventArgs> _KeyDownCommand;
        #endregion

        #region ctor


        public EthernetConnectionViewModel()
        {
            CancelCommand = new DelegateCommand(CancelExecute);
            AcceptCommand = new DelegateCommand(AcceptExecute, () => IsValid);
            KeyDownCommand = new DelegateCommand<KeyEventArgs>(KeyDownExecute);
            IsValidChanged += Notification_IsValidChanged;
            // Init runs after the commands exist, so defaults are in place before OnDialogOpened
            // can overwrite them.
            Init();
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
        private void Notification_IsValidChanged(object sender, EventArgs e)
        {
            AcceptCommand.RaiseCanExecuteChanged();
        }

        #region IDialogAware

        private void Init()
        {
            // Defaults of a 3000 timeout, port 502 and a fixed address, used when no profile is
            // passed.
            Timeout = 3000;
            Port = 502;
            Address = "192.168.1.1";
            SlavesAddresses = new ObservableCollection<byte>();
            // Fills 247 entries, 1 through 247 inclusive; each id fits in a byte, so the cast does
            // not wrap.
            for (int id = 1; id <= 247; id++)
            {
                SlavesAddresses.Add((byte)id);
            }
            // Preselects address 1, the first entry.
            SlaveAddressSelected = SlavesAddresses.FirstOrDefault();
            Protocols = new ObservableCollection<ProtocolEnum>()
            {
                ProtocolEnum.TCP,
                ProtocolEnum.RTU
            };
            // Defaults to TCP, the first entry.
            ProtocolSelected = Protocols.FirstOrDefault();
        }

        private void CancelExecute()
        {
            RequestClose(new DialogResult(ButtonResult.Cancel));
        }

        private void AcceptExecute()
        {
            // Repeats the CanExecute check for direct calls.
            if (IsValid == false)
                return;

            DialogParameters parameters = new DialogParameters();

            // A new model is built from the current property values, so later edits in the dialog
            // do not reach the returned object.
            parameters.Add("ethernetSetting", new EthernetSettingModel
            {
                Timeout = Timeout,
                Address = Address,
                Port = Port,
                Protocol = ProtocolSelected,
                SlaveAddress = SlaveAddressSelected,
            });

            RequestClose(new DialogResult(ButtonResult.OK, parameters));
        }



        /// <summary>
        /// The argument is used without a null check, unlike in AuthenticationViewModel.
        /// </summary>
        private void KeyDownExecute(KeyEventArgs args)
        {
            // Проверка принадлежит ли источник события ComboBox
            if (args.Source is ComboBox)
            {
                // Проверяем был ли изменен ComboBox и заменяем его если да
                if (ChangedComboBox != (ComboBox)args.Source)
                {
                    // Because ChangedComboBox starts as null, the first key on any ComboBox lands
                    // here and sets InputKeys to "", so InputKeys is never null below.
                    ChangedComboBox = (ComboBox)args.Source;

                    InputKeys = "";
                }

                // Определяем какое значение ввел пользователь
                switch (args.Key.ToString())
                {
                    // Если нажата цифра
                    case string s when s.Length == 2 && s.StartsWith("D"):
                    case string p when p.StartsWith("NumPad"):
                        InputKeys += args.Key.ToString()[args.Key.ToString().Length - 1];
                        break;

                    // если пользователь нажал клавишу BackSpace
                    // то удаляет последедний элемент и записывает остаток
                    case nameof(Key.Back): InputKeys = InputKeys.Length > 0 ? InputKeys.Remove(InputKeys.Length - 1, 1) : InputKeys; break;
                    // Delete clears the whole buffer, and the empty-buffer check below then leaves
                    // the selection as it was.
                    case nameof(Key.Delete): InputKeys = ""; break;
                }

                // ввел ли пользователь какие либо данные перейти с помощью клавишь или мышкой
                if (string.IsNullOrEmpty(InputKeys))
                {
                    return;
                }

                // Typing 2 then 4 builds "24" and selects address 24. Typing another 8 gives
                // "248", which matches nothing, so 24 stays selected until Back shortens the
                // buffer.
                switch (ChangedComboBox.Name)
                {
                    // Only the ComboBox named "cbSlaveAddress" is matched. With no match, for
                    // example "0", "300" or a number too long for int, the selection stays as it was.
                    case "cbSlaveAddress": if (Int32.TryParse(InputKeys, out int typedAddress) && SlavesAddresses.Any(name => name == typedAddress)) SlaveAddressSelected = SlavesAddresses.First(name => name == typedAddress); break;

                }

            }

        }

        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Detaches the handler before AcceptCommand is set to null, so RaiseCanExecuteChanged is
        /// not called on null afterwards.
        /// </summary>
        public void OnDialogClosed()
        {
            IsValidChanged -= Notification_IsValidChanged;
            CancelCommand = null;
            AcceptCommand = null;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // With no parameters, the Init defaults remain.
            if (parameters is null)
                return;

            var profile = parameters.GetValue<EthernetSettingModel>("profile");

            if (profile != null)
            {
                // First throws when the profile's protocol or slave address is not in the lists,
                // and the empty catch swallows it. Fields assigned before the failure keep their
                // new values, e.g. a slave address of 0 keeps the profile's timeout, address, port
                // and protocol, while the slave stays at 1.
                try
                {
                    Timeout = profile.Timeout;
                    Address = profile.Address;
                    Port = profile.Port;
                    ProtocolSelected = Protocols.First(e=> e==profile.Protocol);
                    SlaveAddressSelected = SlavesAddresses.First(e => e == profile.SlaveAddress);
                }
                catch { }
            }

        }

        public string Title => Properties.Resources.ConnectionSettings;

        #endregion

        #region Props
        public event EventHandler IsValidChanged;
        public string Address
        {
            get => _Address;
            set => SetProperty(ref _Address, value);
        }

        public virtual int Timeout
        {
            get => _Timeout;
            set => SetProperty(ref _Timeout, value);

        }
        public int Port
        {
            get => _Port;
            set => SetProperty(ref _Port, value);
        }
        public ObservableCollection<byte> SlavesAddresses
        {
            get => _SlavesAddresses;
            set => SetProperty(ref _SlavesAddresses, value);
        }
        public byte SlaveAddressSelected
        {
            get => _SlaveAddressSelected;
            set => SetProperty(ref _SlaveAddressSelected, value);
        }
        public ObservableCollection<ProtocolEnum> Protocols
        {
            get => _Protocols;
            set => SetProperty(ref _Protocols, value);
        }
        public ProtocolEnum ProtocolSelected
        {
            get => _ProtocolSelected;
            set => SetProperty(ref _ProtocolSelected, value);
        }


        public Dictionary<string, bool> Rules { get; set; }

        public bool IsValid
        {
            get => _IsValid;
            set
            {
                SetProperty(ref _IsValid, value);
                // IsValidChanged fires on every assignment, even if the value is unchanged.
                IsValidChanged?.Invoke(this, EventArgs.Empty);
            }

        }

        public event Action<IDialogResult> RequestClose;

        #endregion



    }
}
