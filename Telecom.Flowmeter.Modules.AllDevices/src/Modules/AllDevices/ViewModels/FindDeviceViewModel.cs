/*
 * Backs a Prism dialog where the user chooses serial-port and Modbus search options and gets back,
 * on accept, the full list of connection settings to try. Init fills the choice lists and default
 * picks. Toggling an "auto" flag or ticking baud rates or addresses scales SearchSteps up or down.
 * That running count starts at the device-type count when the dialog opens and feeds the estimated
 * duration in CalculatedMinutes. AcceptExecute expands the choices through GetSerialProfiles and
 * returns them as dialog parameters, while KeyDownExecute lets typed digits move the selection in
 * three combo boxes.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modules.AllDevices.Models;
using Telecom.Flowmeter.Modules.AllDevices.Properties;
using Telecom.Flowmeter.Services.Modbus.Models;

namespace Telecom.Flowmeter.Modules.AllDevices.ViewModels
{
    /// <summary>
    /// IDialogAware lets Prism's dialog service open and close it. INotifyRules lets outside
    /// validation set IsValid, which then refreshes AcceptCommand.
    /// </summary>
    class FindDeviceViewModel : BindableBase, IDialogAware, INotifyRules
    {
        public FindDeviceViewModel()
        {
            CancelCommand = new DelegateCommand(CancelExecute);
            AcceptCommand = new DelegateCommand(AcceptExecute);
            KeyDownCommand = new DelegateCommand<KeyEventArgs>(KeyDownExecute);
            // Subscribed here and removed in OnDialogClosed. Each IsValid set raises
            // CanExecuteChanged on the accept command.
            IsValidChanged += Notification_IsValidChanged;
            // Init runs after the commands exist. SearchSteps stays 0 until OnDialogOpened seeds
            // it.
            Init();
        }

        /// <summary>
        /// initialize viewmodel
        /// </summary>
        private void Init()
        {

            // CalculatedMinutes divides SearchSteps × Timeout by 1000 to get seconds, so this is
            // read as milliseconds per attempt.
            Timeout = 100;

            // Ports are listed once, at construction. With no ports present, PortNameSelected is
            // null.
            PortNames = new ObservableCollection<string>(SerialPort.GetPortNames());
            PortNameSelected = PortNames.FirstOrDefault();
            BaudRateIsSelectedCommand = new DelegateCommand(BaudRateIsSelectedExecute);
            AddressIsSelectedCommand = new DelegateCommand(AddressIsSelectedExecute);

            Addresses = new ObservableCollection<SelectableAddressesModel>();
            // Builds the Modbus unicast slave range, 1 to 247, so the byte cast never overflows.
            for (int i = 1; i <= 247; i++)
            {
                Addresses.Add(new SelectableAddressesModel((byte)i));
            }
            AddressSelected = Addresses.FirstOrDefault();

            BaudRate = new ObservableCollection<SelectableBaudRateModel>()
            {
                new SelectableBaudRateModel(600),
                new SelectableBaudRateModel(1200),
                new SelectableBaudRateModel(2400),
                new SelectableBaudRateModel(4800),
                new SelectableBaudRateModel(9600),
                new SelectableBaudRateModel(14400),
                new SelectableBaudRateModel(19200),
                new SelectableBaudRateModel(38400),
                new SelectableBaudRateModel(57600),
                new SelectableBaudRateModel(115200),
                new SelectableBaudRateModel(128000),
                new SelectableBaudRateModel(230400),
                new SelectableBaudRateModel(460800),
                new SelectableBaudRateModel(921600)
            };
            // Defaults to 115200, which the list above contains, so this is never null.
            BaudRateSelected = BaudRate.FirstOrDefault((e) => e.BaudRate == 115200);

            DataBits = new ObservableCollection<int>()
            {
                5,6,7,8
            };
            // Defaults to 8 data bits.
            DataBitSelected = DataBits.FirstOrDefault((e) => e == 8);

            Protocols = new ObservableCollection<ProtocolEnum>()
            {
                ProtocolEnum.RTU,
                ProtocolEnum.ASCII,
            };
            // RTU is first in the list, so it is the default protocol.
            ProtocolSelected = Protocols.FirstOrDefault();

            Parity = new ObservableCollection<ParityModel>()
            {
                new ParityModel(System.IO.Ports.Parity.None),
                new ParityModel(System.IO.Ports.Parity.Even),
                new ParityModel(System.IO.Ports.Parity.Odd)
            };
            // First is used here because the list is a non-empty literal.
            ParitySelected = Parity.First();

            StopBits = new ObservableCollection<StopBitsModel>()
            {
                new StopBitsModel(System.IO.Ports.StopBits.One),
                new StopBitsModel(System.IO.Ports.StopBits.Two)
            };
            StopBitsSelected = StopBits.First();
        }

        /// <summary>
        /// Builds every combination of the chosen settings, nesting port, baud rate, address,
        /// protocol and then port settings. Each level walks all its entries when its auto flag is
        /// on. Otherwise it uses the ticked entries (baud rate and address only) or else the single
        /// selected value. Example: one port, two ticked baud rates, no ticked address, auto
        /// protocol on and auto port settings on gives 1×2×1×2×24 = 96 entries.
        /// </summary>
        public IEnumerable<FindSerialSettingModel> GetSerialProfiles()
        {
            List<FindSerialSettingModel> serialSettings = new List<FindSerialSettingModel>();
            // Integer division by DeviceTypes, which is 0 until OnDialogOpened sets it. Calling
            // this method earlier throws DivideByZeroException.
            int searchEachDevice = this.SearchSteps / this.DeviceTypes;

            // Innermost level. With auto port settings on, it adds one entry per stop-bit, parity
            // and data-bit mix (2×3×4 = 24). Otherwise it adds one entry from the selected values.
            // Every entry carries the current Timeout.
            Action<string, SelectableBaudRateModel, SelectableAddressesModel, ProtocolEnum> funPortSettings = (portName, baudRate, address, protocol) =>
            {
                if (IsAutoPortSettings)
                {
                    foreach (var stopBits in StopBits)
                    {
                        foreach (var parity in Parity)
                        {
                            foreach (var databit in DataBits)
                            {
                                serialSettings.Add(new FindSerialSettingModel
                                {
                                    Protocol = protocol,
                                    PortName = portName,
                                    SlaveAddress = address.Address,
                                    BaudRate = baudRate.BaudRate,
                                    DataBit = databit,
                                    Parity = parity.Parity,
                                    StopBits = stopBits.StopBits,
                                    Timeout = this.Timeout
                                });

                            }
                        }
                    }
                }
                else
                {
                    serialSettings.Add(new FindSerialSettingModel
                    {
                        Protocol = protocol,
                        PortName = portName,
                        SlaveAddress = address.Address,
                        BaudRate = baudRate.BaudRate,
                        DataBit = DataBitSelected,
                        Parity = ParitySelected.Parity,
                        StopBits = StopBitsSelected.StopBits,
                        Timeout = this.Timeout
                    });
                }
            };

            // Protocol level. With auto protocol on, it tries both RTU and ASCII. Otherwise it
            // uses only ProtocolSelected.
            Action<string, SelectableBaudRateModel, SelectableAddressesModel> funProtocols = (portName, baudRate, address) =>
            {
                if (IsAutoProtocol)
                {
                    foreach (var protocol in Protocols)
                    {
                        funPortSettings(portName, baudRate, address, protocol);
                    }
                }
                else
                {
                    funPortSettings(portName, baudRate, address, ProtocolSelected);
                }

            };

            // Address level. In manual mode, ticked addresses take precedence, and AddressSelected
            // is used only when none is ticked.
            Action<string, SelectableBaudRateModel> funAddresses = (portName, baudRate) =>
            {
                if (IsAutoAddress)
                {
                    foreach (var address in Addresses)
                    {
                        funProtocols(portName, baudRate, address);
                    }
                }
                else
                {
                    if (Addresses.Count(e => e.IsSelected) > 0)
                    {
                        foreach (var address in Addresses.Where(e => e.IsSelected))
                        {
                            funProtocols(portName, baudRate, address);
                        }
                    }
                    else
                    {
                        funProtocols(portName, baudRate, AddressSelected);
                    }
                }
            };

            // Baud-rate level. It uses the same precedence as the address level: all rates, then
            // ticked rates, then BaudRateSelected.
            Action<string> funBaudRates = (portName) =>
            {
                if (IsAutoBaudRate)
                {
                    foreach (var baudRate in BaudRate)
                    {
                        funAddresses(portName, baudRate);
                    }
                }
                else
                {
                    if (BaudRate.Count(e => e.IsSelected) > 0)
                    {
                        foreach (var baudRate in BaudRate.Where(e => e.IsSelected))
                        {
                            funAddresses(portName, baudRate);
                        }
                    }
                    else
                    {
                        funAddresses(portName, BaudRateSelected);
                    }
                }
            };

            // Outermost level. If auto port is on and no ports exist, the result is empty. If it
            // is off with no port selected, entries carry a null port name.
            if (IsAutoPort)
            {
                foreach (var portName in PortNames)
                {
                    funBaudRates(portName);
                }
            }
            else
            {
                funBaudRates(PortNameSelected);
            }

            return serialSettings;
        }

        /// <summary>
        /// Multiplies the list sizes of the enabled auto flags and returns 1 when none is on. The
        /// protocol flag multiplies by the port-setting counts 3×4×2. Example: auto address plus
        /// auto baud rate gives 247×14 = 3458.
        /// </summary>
        private int CalculateSteps()
        {
            int result = 1;

            if (!(IsAutoPort || IsAutoAddress || IsAutoBaudRate || IsAutoProtocol))
            {
                return result;
            }

            if (IsAutoAddress)
            {
                result = Addresses.Count * result;
            }
            if (IsAutoBaudRate)
            {
                result = BaudRate.Count * result;
            }
            if (IsAutoProtocol)
            {
                result = Parity.Count * DataBits.Count * StopBits.Count * result;
            }
            return result;
        }

        /// <summary>
        /// Replaces the old ticked-count factor with the new one so SearchSteps tracks the ticks.
        /// Example: SearchSteps is 2. Ticking one rate gives 2×1 = 2. Ticking a second gives 2/1×2
        /// = 4. Unticking both gives 4/2 = 2 with no multiply, and the backup goes back to 0.
        /// </summary>
        private void BaudRateIsSelectedExecute()
        {
            int count = BaudRate.Count(e => e.IsSelected);
            if (_baudRateBackup > 0) SearchSteps /= _baudRateBackup;
            if (count > 0) SearchSteps *= count;

            _baudRateBackup = count;
        }

        /// <summary>
        /// Same bookkeeping as BaudRateIsSelectedExecute, here for ticked slave addresses and
        /// _addressesBackup.
        /// </summary>
        private void AddressIsSelectedExecute()
        {
            int count = Addresses.Count(e => e.IsSelected);
            if (_addressesBackup > 0) SearchSteps /= _addressesBackup;
            if (count > 0) SearchSteps *= count;

            _addressesBackup = count;
        }

        private void CancelExecute()
        {

            // Closes with Cancel and no parameters, so the caller gets no settings.
            RequestClose.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        private void AcceptExecute()
        {
            // An invalid form leaves the dialog open and builds nothing.
            if (!IsValid)
            {
                return;
            }

            var parameters = new DialogParameters();
            // Profiles are built from the selections at the moment of accepting. The caller reads
            // them under the "findSerialSetting" key.
            parameters.Add("findSerialSetting", GetSerialProfiles());
            RequestClose.Invoke(new DialogResult(ButtonResult.OK, parameters));
        }

        private void Notification_IsValidChanged(object sender, EventArgs e)
        {
            AcceptCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// keyinputs
        /// </summary>
        private void KeyDownExecute(KeyEventArgs args)
        {
            // Only key presses from combo boxes are handled. Other sources are ignored.
            if (args.Source is ComboBox)
            {
                // Switching to another combo box clears the digit buffer so digits typed for one
                // box don't carry into the next.
                if (ChangedComboBox != (ComboBox)args.Source)
                {
                    ChangedComboBox = (ComboBox)args.Source;
                    InputKeys = "";
                }

                // Top-row digit keys are named "D0" to "D9" and keypad digits "NumPad0" to
                // "NumPad9". The last character of the name is the digit appended.
                var value = args.Key.ToString();
                if (value.Length == 2 && value.StartsWith("D") || value.StartsWith("NumPad"))
                {
                    InputKeys += value[value.Length - 1].ToString();
                };

                // Back drops the last buffered digit and Delete clears the buffer. Neither key
                // name adds a digit above.
                switch (args.Key)
                {
                    case Key.Back:
                        InputKeys = InputKeys.Length > 0 ? InputKeys.Remove(InputKeys.Length - 1, 1) : InputKeys;
                        break;
                    case Key.Delete:
                        InputKeys = "";
                        break;
                }

                // An empty buffer leaves the current selection unchanged.
                if (string.IsNullOrEmpty(InputKeys)) return;

                // Dispatches on the combo box's Name as set in the view. Unknown names do nothing.
                switch (ChangedComboBox.Name)
                {
                    case "cbPortName":
                        // Substring match, so "1" picks the first port whose name contains 1. When
                        // nothing matches, the selection becomes null.
                        PortNameSelected = PortNames.Where(name => name.Contains(InputKeys)).FirstOrDefault();
                        break;
                    case "cbAddress":
                        // When parsing fails, for example on a buffer too long for int,
                        // typedAddress is 0. No address matches 0, so AddressSelected becomes
                        // null. Typing "1", then "2", then "4" selects 1, then 12, then 124.
                        int.TryParse(InputKeys, out int typedAddress);
                        AddressSelected = Addresses.Where(name => name.Address == typedAddress).FirstOrDefault();
                        break;
                    case "cbBaudRate":
                        // Prefix match in list order. "1" selects 1200, and "11" selects 115200.
                        BaudRateSelected = BaudRate.Where(name => name.BaudRate.ToString().StartsWith(InputKeys)).FirstOrDefault();
                        break;
                    default:
                        break;
                }
            }
        }

        public DelegateCommand AcceptCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }

        /// <summary>
        /// Digits typed so far into ChangedComboBox. Reset when focus moves to another combo box,
        /// on Delete, or by Back removing the last digit.
        /// </summary>
        private string _inputKeys;
        public string InputKeys
        {
            get
            {
                return _inputKeys;
            }
            set
            {
                SetProperty(ref _inputKeys, value);
            }
        }

        /// <summary>
        /// The combo box that last received keys. Comparing against it decides when the buffer
        /// resets.
        /// </summary>
        private ComboBox _changedComboBox;
        public ComboBox ChangedComboBox
        {
            get { return _changedComboBox; }
            set { SetProperty(ref _changedComboBox, value); }
        }

        /// <summary>
        /// Set to null when the dialog closes.
        /// </summary>
        private DelegateCommand<KeyEventArgs> _KeyDownCommand;
        public DelegateCommand<KeyEventArgs> KeyDownCommand
        {
            get { return _KeyDownCommand; }
            private set { SetProperty(ref _KeyDownCommand, value); }
        }

        /// <summary>
        /// Applied on every set, after SetProperty. Turning the flag on multiplies SearchSteps by
        /// 3×4×2 = 24, and turning it off divides by 24.
        /// </summary>
        private bool _IsAutoPortSettings;
        public bool IsAutoPortSettings
        {
            get { return _IsAutoPortSettings; }
            set
            {
                SetProperty(ref _IsAutoPortSettings, value);
                if (IsAutoPortSettings)
                {
                    SearchSteps *= Parity.Count * DataBits.Count * StopBits.Count;
                }
                else
                {
                    SearchSteps /= Parity.Count * DataBits.Count * StopBits.Count;
                }
            }
        }

        /// <summary>
        /// Uses at least 1 as the factor, so an empty port list neither zeroes SearchSteps nor
        /// divides by zero.
        /// </summary>
        private bool _IsAutoPort;
        public bool IsAutoPort
        {
            get { return _IsAutoPort; }
            set
            {
                SetProperty(ref _IsAutoPort, value);
                if (IsAutoPort)
                {
                    SearchSteps *= Math.Max(PortNames.Count, 1);
                }
                else
                {
                    SearchSteps /= Math.Max(PortNames.Count, 1);
                }
            }
        }

        /// <summary>
        /// Turning this on first divides out any ticked-address factor, then multiplies by all 247
        /// addresses and clears the ticks. Example: 3 steps with 2 ticked is 6, which becomes
        /// 6/2×247 = 741. Turning it off divides by 247.
        /// </summary>
        private bool _IsAutoAddress;
        public bool IsAutoAddress
        {
            get { return _IsAutoAddress; }
            set
            {
                SetProperty(ref _IsAutoAddress, value);
                if (IsAutoAddress)
                {
                    if (_addressesBackup > 0)
                    {
                        SearchSteps /= _addressesBackup;
                        _addressesBackup = 0;
                    }
                    SearchSteps *= Addresses.Count;
                    foreach (var address in Addresses)
                    {
                        address.IsSelected = false;
                    }
                }
                else
                {
                    SearchSteps /= Addresses.Count;
                }
            }
        }

        /// <summary>
        /// Mirrors IsAutoAddress for baud rates: it removes the ticked factor, multiplies by the 14
        /// rates and clears the ticks. Turning it off divides by 14.
        /// </summary>
        private bool _IsAutoBaudRate;
        public bool IsAutoBaudRate
        {
            get { return _IsAutoBaudRate; }
            set
            {
                SetProperty(ref _IsAutoBaudRate, value);
                if (IsAutoBaudRate)
                {
                    if (_baudRateBackup > 0)
                    {
                        SearchSteps /= _baudRateBackup;
                        _baudRateBackup = 0;
                    }
                    SearchSteps *= BaudRate.Count;
                    foreach (var baudrate in BaudRate)
                    {
                        baudrate.IsSelected = false;
                    }
                }
                else
                {
                    SearchSteps /= BaudRate.Count;
                }
            }
        }

        /// <summary>
        /// Both protocols are tried when this is on, so SearchSteps doubles or halves.
        /// </summary>
        private bool _IsAutoProtocol;
        public bool IsAutoProtocol
        {
            get { return _IsAutoProtocol; }
            set
            {
                SetProperty(ref _IsAutoProtocol, value);
                if (IsAutoProtocol)
                {
                    SearchSteps *= Protocols.Count;
                }
                else
                {
                    SearchSteps /= Protocols.Count;
                }
            }
        }

        /// <summary>
        /// SearchSteps × Timeout ms converted to whole seconds. Convert.ToInt32 rounds half to
        /// even. Example: 741 × 100 / 1000 = 74.1, which becomes 74 s, shown as 00:01:14.
        /// </summary>
        public TimeSpan CalculatedMinutes
        {
            get
            {
                return TimeSpan.FromSeconds(Convert.ToInt32(_SearchSteps * Timeout / 1000d));
            }
        }

        /// <summary>
        /// Number of device types passed in by the caller through OnDialogOpened.
        /// </summary>
        private int _DeviceTypes;
        public int DeviceTypes
        {
            get { return _DeviceTypes; }
            set { SetProperty(ref _DeviceTypes, value); }
        }

        /// <summary>
        /// Estimated number of attempts. It starts at the device-type count and is multiplied or
        /// divided as each factor is switched on or off.
        /// </summary>
        private int _SearchSteps;
        public int SearchSteps
        {
            get { return _SearchSteps; }
            set { SetProperty(ref _SearchSteps, value); }
        }

        private int _Timeout;
        public int Timeout
        {
            get { return _Timeout; }
            set { SetProperty(ref _Timeout, value); }
        }

        /// <summary>
        /// Number of ticked addresses currently multiplied into SearchSteps. It is 0 when no such
        /// factor is applied.
        /// </summary>
        private int _addressesBackup;
        private SelectableAddressesModel _AddressSelected;
        public SelectableAddressesModel AddressSelected
        {
            get { return _AddressSelected; }
            set { SetProperty(ref _AddressSelected, value); }
        }

        private StopBitsModel _StopBitsSelected;
        public StopBitsModel StopBitsSelected
        {
            get { return _StopBitsSelected; }
            set { SetProperty(ref _StopBitsSelected, value); }
        }

        private int _DataBitSelected;
        public int DataBitSelected
        {
            get { return _DataBitSelected; }
            set { SetProperty(ref _DataBitSelected, value); }
        }

        private ParityModel _ParitySelected;
        public ParityModel ParitySelected
        {
            get { return _ParitySelected; }
            set { SetProperty(ref _ParitySelected, value); }
        }

        private ProtocolEnum _ProtocolSelected;
        public ProtocolEnum ProtocolSelected
        {
            get { return _ProtocolSelected; }
            set { SetProperty(ref _ProtocolSelected, value); }
        }

        /// <summary>
        /// Number of ticked baud rates currently multiplied into SearchSteps. It is 0 when no such
        /// factor is applied.
        /// </summary>
        int _baudRateBackup;
        private SelectableBaudRateModel _BaudRateSelected;
        public SelectableBaudRateModel BaudRateSelected
        {
            get { return _BaudRateSelected; }
            set { SetProperty(ref _BaudRateSelected, value); }
        }

        private string _PortNameSelected;
        public string PortNameSelected
        {
            get { return _PortNameSelected; }
            set { SetProperty(ref _PortNameSelected, value); }
        }

        private ObservableCollection<SelectableAddressesModel> _Addresses;
        public ObservableCollection<SelectableAddressesModel> Addresses
        {
            get { return _Addresses; }
            set { SetProperty(ref _Addresses, value); }
        }

        private ObservableCollection<StopBitsModel> _StopBits;
        public ObservableCollection<StopBitsModel> StopBits
        {
            get { return _StopBits; }
            set { SetProperty(ref _StopBits, value); }
        }

        private ObservableCollection<int> _DataBits;
        public ObservableCollection<int> DataBits
        {
            get { return _DataBits; }
            set { SetProperty(ref _DataBits, value); }
        }

        private ObservableCollection<ParityModel> _Parity;
        public ObservableCollection<ParityModel> Parity
        {
            get { return _Parity; }
            set { SetProperty(ref _Parity, value); }
        }

        private ObservableCollection<ProtocolEnum> _Protocols;
        public ObservableCollection<ProtocolEnum> Protocols
        {
            get { return _Protocols; }
            set { SetProperty(ref _Protocols, value); }
        }

        private ObservableCollection<SelectableBaudRateModel> _BaudRate;
        public ObservableCollection<SelectableBaudRateModel> BaudRate
        {
            get { return _BaudRate; }
            set { SetProperty(ref _BaudRate, value); }
        }

        private ObservableCollection<string> _PortNames;
        public ObservableCollection<string> PortNames
        {
            get { return _PortNames; }
            set { SetProperty(ref _PortNames, value); }
        }

        public DelegateCommand AddressIsSelectedCommand { get; private set; }
        public DelegateCommand BaudRateIsSelectedCommand { get; private set; }

        #region INotifyRules
        public Dictionary<string, bool> Rules { get; set; }
        private bool _IsValid;
        /// <summary>
        /// IsValidChanged fires on every set, even when the value is unchanged.
        /// </summary>
        public bool IsValid
        {
            get { return _IsValid; }
            set
            {
                SetProperty(ref _IsValid, value);
                IsValidChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsValidChanged;
        #endregion

        #region IDialogAware
        /// <summary>
        /// Raised by Cancel and Accept so Prism closes the dialog with the given result.
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        public string Title
        {
            get
            {
                // Dialog title taken from the module's resource strings.
                return Resources.DeviceSearch;
            }
        }
        public bool CanCloseDialog()
        {
            // Closing is never blocked.
            return true;
        }

        /// <summary>
        /// Unhooks the validity handler and nulls the key command so the view's binding lets go of
        /// this instance.
        /// </summary>
        public void OnDialogClosed()
        {
            IsValidChanged -= Notification_IsValidChanged;
            KeyDownCommand = null;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Reads the device-type count supplied by the opener under "deviceTypeCount".
            int deviceTypes = parameters.GetValue<int>("deviceTypeCount");
            DeviceTypes = deviceTypes;
            // Seeds SearchSteps with the device-type count, so every later factor multiplies on
            // top of it.
            SearchSteps = deviceTypes;
        }
        #endregion
    }
}
