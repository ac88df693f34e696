/*
 * Collects serial-port settings in a Prism dialog and returns them as a SerialPortSettingModel
 * under the key "SerialPort". Init fills the option lists and defaults at construction,
 * OnDialogOpened may then overwrite the selections from a "profile" parameter, and AcceptExecute
 * copies the current selections into the model and closes with OK. AcceptCommand can run only
 * while IsValid is true. Each IsValid set raises IsValidChanged, whose handler calls
 * RaiseCanExecuteChanged, and OnDialogClosed detaches that handler. KeyDownExecute lets the user
 * type digits into the port, address or baud-rate combo box to jump to a matching entry.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modules.AllDevices.Models;
using Telecom.Flowmeter.Modules.AllDevices.Properties;
using Telecom.Flowmeter.Services.Modbus.Models;

namespace Telecom.Flowmeter.Modules.AllDevices.ViewModels
{
  internal class SerialConnectionViewModel : BindableBase, IDialogAware, INotifyRules
  {
    public event EventHandler IsValidChanged;
    public event Action<IDialogResult> RequestClose;

    public SerialConnectionViewModel()
    {
      CancelCommand = new DelegateCommand(CancelExecute);
      // CanExecute reads IsValid, but the bound button re-queries it only when
      // RaiseCanExecuteChanged is called, which the IsValidChanged handler does.
      AcceptCommand = new DelegateCommand(AcceptExecute, () => IsValid);
      KeyDownCommand = new DelegateCommand<KeyEventArgs>(KeyDownExecute);
      IsValidChanged += Notification_IsValidChanged;

      Init();
    }

    private void Init()
    {
      // Default timeout, passed unchanged into the model unless a loaded profile replaces it.
      Timeout = 1000;

      // Port names are read once at construction; with no ports present the list is empty and
      // PortNameSelected is null.
      PortNames = new ObservableCollection<string>(SerialPort.GetPortNames());
      PortNameSelected = PortNames.FirstOrDefault();

      Addresses = new ObservableCollection<byte>();
      // Addresses run from 1 through 247, so the byte cast cannot overflow and the default
      // selection is 1.
      for (int i = 1; i <= 247; i++)
      {
        Addresses.Add((byte)i);
      }
      AddressSelected = Addresses.FirstOrDefault();

      BaudRate = new ObservableCollection<int>()
      {
        600,
        1200,
        2400,
        4800,
        9600,
        14400,
        19200,
        38400,
        57600,
        115200,
        128000,
        230400,
        460800,
        921600,
      };
      // 115200 is in the list, so it becomes the default; if it were removed from the list,
      // FirstOrDefault would yield 0.
      BaudRateSelected = BaudRate.FirstOrDefault(e => e == 115200);

      DataBits = new ObservableCollection<int>()
      {
        5, 6, 7, 8,
      };
      DataBitSelected = DataBits.FirstOrDefault(e => e == 8);

      Protocols = new ObservableCollection<ProtocolEnum>()
      {
        ProtocolEnum.ASCII, 
        ProtocolEnum.RTU
      };
      ProtocolSelected = Protocols.FirstOrDefault();

      Parity = new ObservableCollection<ParityModel>()
        {
          new ParityModel(System.IO.Ports.Parity.None),
          new ParityModel(System.IO.Ports.Parity.Even),
          new ParityModel(System.IO.Ports.Parity.Odd),
        };
      // First cannot throw here because the list is filled just above; the defaults are None
      // parity and one stop bit.
      ParitySelected = Parity.First();

      StopBits = new ObservableCollection<StopBitsModel>()
        {
          new StopBitsModel(System.IO.Ports.StopBits.One),
          new StopBitsModel(System.IO.Ports.StopBits.Two),
        };
      StopBitsSelected = StopBits.First();
    }

    private void CancelExecute()
    {
      RequestClose(new DialogResult(ButtonResult.Cancel));
    }

    private void AcceptExecute()
    {
      if (!IsValid)
        return;

      DialogParameters parameters = new DialogParameters();

      // The wrapper models are unwrapped here, so the result holds plain Parity and StopBits
      // values.
      SerialPortSettingModel SerialModel = new SerialPortSettingModel()
      {
        SlaveAddress = AddressSelected,
        BaudRate = BaudRateSelected,
        DataBit = DataBitSelected,
        Parity = ParitySelected.Parity,
        PortName = PortNameSelected,
        Protocol = ProtocolSelected,
        StopBits = StopBitsSelected.StopBits,
        Timeout = Timeout
      };

      parameters.Add("SerialPort", SerialModel);

      RequestClose(new DialogResult(ButtonResult.OK, parameters));
    }

    /// <summary>
    /// Keeps a typed-digit buffer for one combo box at a time: moving to another combo box clears
    /// it, and digits keep appending until Back, Delete or such a switch.
    /// </summary>
    private void KeyDownExecute(KeyEventArgs args)
    {
      if (!(args.Source is ComboBox comboBox))
        return;

      if (ChangedComboBox != comboBox)
      {
        ChangedComboBox = comboBox;
        InputKeys = "";
      }

      string keyName = args.Key.ToString();
      // && binds tighter than ||, so this accepts D0 to D9 (the length check excludes Down, Delete
      // and the letter D) and any NumPad key, appending the key name's last character; typing D1
      // then D9 gives "19".
      if (keyName.Length == 2 && keyName.StartsWith("D") || keyName.StartsWith("NumPad"))
      {
        InputKeys = InputKeys + keyName[keyName.Length - 1].ToString();
      }

      switch (args.Key)
      {
        case Key.Back:
          // Back drops the last digit and Delete clears the buffer; if the buffer ends up empty,
          // no selection changes.
          InputKeys = InputKeys.Length > 0 ? InputKeys.Remove(InputKeys.Length - 1, 1) : InputKeys;
          break;
        case Key.Delete:
          InputKeys = "";
          break;
      }

      if (string.IsNullOrEmpty(InputKeys))
        return;

      switch (ChangedComboBox.Name)
      {
        case "cbPortName":
          // Matches anywhere in the name: "3" picks the first port containing 3, which could be
          // COM13 if it is listed before COM3; no match sets null.
          PortNameSelected = PortNames.Where(name => name.Contains(InputKeys)).FirstOrDefault();
          break;
        case "cbAddress":
          // Only an exact value present in the list is selected; "300" parses but matches nothing,
          // so the address stays as it was.
          if (int.TryParse(InputKeys, out int typedAddress) && Addresses.Any(address => address == typedAddress))
            AddressSelected = Addresses.First(address => address == typedAddress);
          break;
        case "cbBaudRate":
          // Prefix match in list order: "1" selects 1200 and "11" selects 115200; no match sets 0.
          BaudRateSelected = BaudRate.Where(rate => rate.ToString().StartsWith(InputKeys)).FirstOrDefault();
          break;
      }
    }


    public DelegateCommand AcceptCommand { get; private set; }
    public DelegateCommand CancelCommand { get; private set; }

    private DelegateCommand<KeyEventArgs> _KeyDownCommand;
    public DelegateCommand<KeyEventArgs> KeyDownCommand { get => _KeyDownCommand; private set => SetProperty(ref _KeyDownCommand, value); }

    private string _inputKeys;
    public string InputKeys { get => _inputKeys; set => SetProperty(ref _inputKeys, value); }

    private ComboBox _changedComboBox;
    public ComboBox ChangedComboBox { get => _changedComboBox; set => SetProperty(ref _changedComboBox, value); }

    private int _Timeout;
    private string _PortNameSelected;
    private byte _AddressSelected;
    private int _BaudRateSelected;
    private ProtocolEnum _ProtocolSelected;
    private ParityModel _ParitySelected;
    private int _DataBitSelected;
    private StopBitsModel _StopBitsSelected;
    private bool _IsValid;
    private ObservableCollection<StopBitsModel> _StopBits;
    private ObservableCollection<ParityModel> _Parity;
    private ObservableCollection<string> _PortNames;
    private ObservableCollection<byte> _Addresses;
    private ObservableCollection<int> _DataBits;
    private ObservableCollection<int> _BaudRate;
    private ObservableCollection<ProtocolEnum> _Protocols;

    private void Notification_IsValidChanged(object sender, EventArgs e)
    {
      AcceptCommand.RaiseCanExecuteChanged();
    }

    public bool CanCloseDialog() => true;
    /// <summary>
    /// Detaches the handler added in the constructor, so IsValid sets after closing no longer
    /// refresh AcceptCommand.
    /// </summary>
    public void OnDialogClosed()
    {
      IsValidChanged -= Notification_IsValidChanged;
    }
    public void OnDialogOpened(IDialogParameters parameters)
    {
      var profile = parameters.GetValue<SerialPortSettingModel>("profile");

      if (profile != null)
      {
        // Assignments run in order, and Single or First throws when the saved parity, port or stop
        // bits are not in the lists, for example a port no longer present. The catch then leaves
        // every later field at its Init default, while earlier fields keep the profile values.
        try
        {
          BaudRateSelected = profile.BaudRate;
          DataBitSelected = profile.DataBit;
          ParitySelected = Parity.Single(e => e.Parity == profile.Parity);
          PortNameSelected = PortNames.First(e => e == profile.PortName);
          ProtocolSelected = profile.Protocol;
          AddressSelected = profile.SlaveAddress;
          StopBitsSelected = StopBits.Single(e => e.StopBits == profile.StopBits);
          Timeout = profile.Timeout;
        }
        catch
        {
        }
      }
      // Refreshes the Accept button once the selections are in place, whether or not a profile was
      // applied.
      AcceptCommand.RaiseCanExecuteChanged();
    }

    public string Title => Resources.ConnectionSettings;
    public int Timeout { get => _Timeout; set => SetProperty(ref _Timeout, value); }
    public StopBitsModel StopBitsSelected { get => _StopBitsSelected; set => SetProperty(ref _StopBitsSelected, value); }
    public int DataBitSelected { get => _DataBitSelected; set => SetProperty(ref _DataBitSelected, value); }
    public ParityModel ParitySelected { get => _ParitySelected; set => SetProperty(ref _ParitySelected, value); }
    public ProtocolEnum ProtocolSelected { get => _ProtocolSelected; set => SetProperty(ref _ProtocolSelected, value); }
    public int BaudRateSelected { get => _BaudRateSelected; set => SetProperty(ref _BaudRateSelected, value); }
    public byte AddressSelected { get => _AddressSelected; set => SetProperty(ref _AddressSelected, value); }
    public string PortNameSelected { get => _PortNameSelected; set => SetProperty(ref _PortNameSelected, value); }
    public ObservableCollection<StopBitsModel> StopBits { get => _StopBits; set => SetProperty(ref _StopBits, value); }
    public ObservableCollection<int> DataBits { get => _DataBits; set => SetProperty(ref _DataBits, value); }
    public ObservableCollection<ParityModel> Parity { get => _Parity; set => SetProperty(ref _Parity, value); }
    public ObservableCollection<ProtocolEnum> Protocols { get => _Protocols; set => SetProperty(ref _Protocols, value); }
    public ObservableCollection<int> BaudRate { get => _BaudRate; set => SetProperty(ref _BaudRate, value); }
    public ObservableCollection<byte> Addresses { get => _Addresses; set => SetProperty(ref _Addresses, value); }
    public ObservableCollection<string> PortNames { get => _PortNames; set => SetProperty(ref _PortNames, value); }
    public System.Collections.Generic.Dictionary<string, bool> Rules { get; set; }
    public bool IsValid 
    {
      get => _IsValid;
      set
      {
        SetProperty(ref _IsValid, value);
        // Raised on every set, even when SetProperty finds the value unchanged, so each set
        // refreshes AcceptCommand.
        IsValidChanged?.Invoke(this, EventArgs.Empty);
      }
    }
  }
}
