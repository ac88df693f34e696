/*
 * Lets the user pick serial connection settings, a device type and a firmware in a Prism dialog,
 * starting from the stored default development connection. The constructor blocks on Init, which
 * on a worker thread reads the GasUltraSonic device types and the default connection through the
 * SQLite service, fills every option list and selects the entries that match the stored values.
 * Choosing a device type reloads the firmware list. Accept is enabled only while IsValid is true,
 * and each IsValid set makes the command re-query it. Accept closes with OK and returns
 * "connection", "deviceType" and "firmWareProfile" parameters; Cancel closes with no parameters.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System.Collections.ObjectModel;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modules.Development.Models;
using Telecom.Flowmeter.BusinessAccess;
using System.IO.Ports;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.Development.Properties;

// ReSharper disable once CheckNamespace
namespace Telecom.Flowmeter.Modules.Development.ViewModels
{
    // ReSharper disable once InconsistentNaming
    internal class LoadDefaultValuesViewModel : BindableBase, IDialogAware, INotifyRules
    {
        #region Campos
        /// <summary>
        /// Filled from the stored default connection and copied unchanged into the returned
        /// connection model.
        /// </summary>
        private int _Timeout;
        private string _PortNameSelected;
        private byte _AddressSelected;
        private int _BaudRateSelected;
        private ProtocolEnum _ProtocolSelected;
        private ParityModel _ParitySelected;
        private int _DataBitSelected;
        private StopBitsModel _StopBitsSelected;
        private bool _IsValid;
        /// <summary>
        /// Source of device types, firmwares and the default connection; used by Init and
        /// GetFirmWares.
        /// </summary>
        private ISqliteAccessService _sqliteAccessService;
        private DeviceTypeModel _DeviceTypeSelected;
        private FirmWareModel _FirmWareSelected;
        private ObservableCollection<FirmWareModel> _FirmWares;
        private ObservableCollection<DeviceTypeModel> _DeviceTypes;
        private ObservableCollection<StopBitsModel> _StopBits;
        private ObservableCollection<ParityModel> _Parity;
        private ObservableCollection<string> _PortNames;
        private ObservableCollection<byte> _Addresses;
        private ObservableCollection<int> _DataBits;
        private ObservableCollection<int> _BaudRate;
        private ObservableCollection<ProtocolEnum> _Protocols; 
        private DelegateCommand _AcceptCommand;
        private DelegateCommand _CancelCommand;
        #endregion

        #region Constructor
        public LoadDefaultValuesViewModel(ISqliteAccessService sqliteAccessService)
        {
            _sqliteAccessService = sqliteAccessService;
            // DelegateCommand does not watch IsValid, so this handler is what re-evaluates
            // AcceptCommand; it is removed in OnDialogClosed.
            IsValidChanged += Notification_IsValidChanged;
            CancelCommand = new DelegateCommand(CancelExecute);
            // The canExecute delegate reads IsValid each time the command is queried.
            AcceptCommand = new DelegateCommand(AcceptExecute, () => IsValid);
            // Blocks until Init has filled all lists and selections, so they are set before the
            // constructor returns. Init uses ConfigureAwait(false), so its continuation does not
            // need the context this thread is blocking.
            Task.WaitAll(Init());
        }
        #endregion

        #region Implementation of IDialogAware
        public bool CanCloseDialog()
        {
            // The dialog may always be closed, whatever the validation state.
            return true;
        }

        public void OnDialogClosed()
        {
            // Undoes the constructor's subscription.
            IsValidChanged -= Notification_IsValidChanged;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        public event EventHandler IsValidChanged;

        public event Action<IDialogResult> RequestClose;

        public string Title => Resources.UploadDeviceData;
        #endregion

        #region Propiedades
        public virtual int Timeout
        {
            get => _Timeout;
            set => SetProperty(ref _Timeout, value, nameof(Timeout));
        }

        public StopBitsModel StopBitsSelected
        {
            get => _StopBitsSelected;
            set => SetProperty(ref _StopBitsSelected, value, nameof(StopBitsSelected));
        }

        public int DataBitSelected
        {
            get => _DataBitSelected;
            set => SetProperty(ref _DataBitSelected, value, nameof(DataBitSelected));
        }

        public ParityModel ParitySelected
        {
            get => _ParitySelected;
            set => SetProperty(ref _ParitySelected, value, nameof(ParitySelected));
        }

        public ProtocolEnum ProtocolSelected
        {
            get => _ProtocolSelected;
            set => SetProperty(ref _ProtocolSelected, value, nameof(ProtocolSelected));
        }

        public int BaudRateSelected
        {
            get => _BaudRateSelected;
            set => SetProperty(ref _BaudRateSelected, value, nameof(BaudRateSelected));
        }

        public byte AddressSelected
        {
            get => _AddressSelected;
            set => SetProperty(ref _AddressSelected, value, nameof(AddressSelected));
        }

        public string PortNameSelected
        {
            get => _PortNameSelected;
            set => SetProperty(ref _PortNameSelected, value, nameof(PortNameSelected));
        }

        public ObservableCollection<StopBitsModel> StopBits
        {
            get => _StopBits;
            set => SetProperty(ref _StopBits, value, nameof(StopBits));
        }

        public FirmWareModel FirmWareSelected
        {
            get => _FirmWareSelected;
            set => SetProperty(ref _FirmWareSelected, value, nameof(FirmWareSelected));
        }

        public ObservableCollection<FirmWareModel> FirmWares
        {
            get => _FirmWares;
            set => SetProperty(ref _FirmWares, value, nameof(FirmWares));
        }

        public ObservableCollection<DeviceTypeModel> DeviceTypes
        {
            get => _DeviceTypes;
            set => SetProperty(ref _DeviceTypes, value, nameof(DeviceTypes));
        }

        public DeviceTypeModel DeviceTypeSelected
        {
            get => _DeviceTypeSelected;
            set
            {
                // GetFirmWares runs on every set, even when SetProperty sees an unchanged value,
                // so the firmware list is rebuilt from the database each time.
                SetProperty(ref _DeviceTypeSelected, value, nameof(DeviceTypeSelected));
                GetFirmWares();
            }
        }

        public ObservableCollection<int> DataBits
        {
            get => _DataBits;
            set => SetProperty(ref _DataBits, value, nameof(DataBits));
        }

        public ObservableCollection<ParityModel> Parity
        {
            get => _Parity;
            set => SetProperty(ref _Parity, value, nameof(Parity));
        }

        public ObservableCollection<ProtocolEnum> Protocols
        {
            get => _Protocols;
            set => SetProperty(ref _Protocols, value, nameof(Protocols));
        }

        public ObservableCollection<int> BaudRate
        {
            get => _BaudRate;
            set => SetProperty(ref _BaudRate, value, nameof(BaudRate));
        }

        public ObservableCollection<byte> Addresses
        {
            get => _Addresses;
            set => SetProperty(ref _Addresses, value, nameof(Addresses));
        }

        public ObservableCollection<string> PortNames
        {
            get => _PortNames;
            set => SetProperty(ref _PortNames, value, nameof(PortNames));
        }

        #endregion

        #region Validaciones
        public Dictionary<string, bool> Rules { get; set; }
        public bool IsValid
        {
            get => _IsValid;
            set
            {
                SetProperty(ref _IsValid, value, nameof(IsValid));
                // Raised on every set, not only when the value changes, so AcceptCommand
                // re-queries IsValid even for repeated values.
                IsValidChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Comandos
        public DelegateCommand AcceptCommand
        {
            get => _AcceptCommand;
            set => SetProperty(ref _AcceptCommand, value, nameof(AcceptCommand));
        }

        public DelegateCommand CancelCommand
        {
            get => _CancelCommand;
            set => SetProperty(ref _CancelCommand, value, nameof(CancelCommand));
        }
        #endregion

        #region Métodos privados

        private void GetFirmWares()
        {
            // No device type gives a null firmware list rather than an empty one.
            if (DeviceTypeSelected == null)
            {
                FirmWares = null;
                return;
            }

            // Firmwares are looked up by the selected device type's Id, in the order the service
            // returns them.
            FirmWares = new ObservableCollection<FirmWareModel>(_sqliteAccessService.FirmWares.GetByDeviceType(DeviceTypeSelected.Id));
        }

        private async Task Init()
        {
            await Task.Run(() =>
            {
                // Both reads happen on the worker thread; a null device type result leaves
                // DeviceTypes unset.
                var deviceTypes = _sqliteAccessService.DeviceTypes.GetByGroup(DeviceGroupEnum.GasUltraSonic);
                // The values read from this record drive every selection below.
                var developmentConnection = _sqliteAccessService.DevelopmentConnections.GetDefault();

                StopBits = new ObservableCollection<StopBitsModel>
                {
                    new StopBitsModel(System.IO.Ports.StopBits.One),
                    new StopBitsModel(System.IO.Ports.StopBits.Two)
                };

                Parity = new ObservableCollection<ParityModel>
                {
                    new ParityModel(System.IO.Ports.Parity.None),
                    new ParityModel(System.IO.Ports.Parity.Even),
                    new ParityModel(System.IO.Ports.Parity.Odd)
                };

                Protocols = new ObservableCollection<ProtocolEnum>
                {
                    ProtocolEnum.RTU,
                    ProtocolEnum.ASCII
                };

                // A snapshot of the ports present when the dialog is built; ports added later are
                // not listed.
                PortNames = new ObservableCollection<string>(SerialPort.GetPortNames());

                DataBits = new ObservableCollection<int> { 5, 6, 7, 8 };

                BaudRate = new ObservableCollection<int> { 600, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400, 460800, 921600 };

                // 247 entries, addresses 1 through 247; each fits in a byte.
                Addresses = new ObservableCollection<byte>();
                for (var i = 1; i <= 247; i++)
                    Addresses.Add((byte)i);

                if (deviceTypes != null)
                    DeviceTypes = new ObservableCollection<DeviceTypeModel>(deviceTypes);

                // The stored timeout is used as is, with no list to match against.
                Timeout = developmentConnection.Timeout;
                // FirstOrDefault gives the type's default when the stored value is not in the
                // list: null for the port, 0 for address, baud rate and data bits, the zero value
                // of ProtocolEnum, and null for the parity and stop-bit models. For example, a
                // stored baud rate of 14400 is absent from BaudRate, so BaudRateSelected becomes
                // 0.
                PortNameSelected = PortNames.FirstOrDefault(a => a == developmentConnection.Port);
                AddressSelected = Addresses.FirstOrDefault(a => a == developmentConnection.Address);
                BaudRateSelected = BaudRate.FirstOrDefault(a => a == developmentConnection.BaudRate);
                DataBitSelected = DataBits.FirstOrDefault(a => a == developmentConnection.DataBits);
                ProtocolSelected = Protocols.FirstOrDefault(a => a == developmentConnection.Protocol);
                // The model instances are newly built, so matching goes through the wrapped Parity
                // value, not the object.
                ParitySelected = Parity.FirstOrDefault(a => a.Parity == developmentConnection.Parity);
                // Same match by the wrapped StopBits value, giving null when the stored value is
                // neither One nor Two.
                StopBitsSelected = StopBits.FirstOrDefault(a => a.StopBits == developmentConnection.StopBits);
            }).ConfigureAwait(false);
        }

        #endregion

        #region Eventos

        private void Notification_IsValidChanged(object sender, EventArgs e)
        {
            // Makes the view call the canExecute delegate again, enabling or disabling Accept to
            // follow IsValid.
            AcceptCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Método de comandos
        private void CancelExecute()
        {
            // Closes with Cancel and no parameters, so no connection, device type or firmware is
            // returned.
            RequestClose.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        private void AcceptExecute()
        {
            // Repeats the canExecute check, because Execute can be called directly without
            // consulting CanExecute.
            if (!IsValid)
                return;

            var result = new DialogParameters();

            // The parity and stop-bit models are unwrapped to their System.IO.Ports values, so the
            // returned model carries plain enum values rather than the wrapper objects.
            result.Add("connection", new DevelopmentConnectionModel
            {
                Address = AddressSelected,
                BaudRate = BaudRateSelected,
                DataBits = DataBitSelected,
                Parity = ParitySelected.Parity,
                Port = PortNameSelected,
                Protocol = ProtocolSelected,
                StopBits = StopBitsSelected.StopBits,
                Timeout = Timeout
            });

            // The device type and firmware are returned as selected, so either can be null when
            // nothing was chosen.
            result.Add("deviceType", DeviceTypeSelected);
            result.Add("firmWareProfile", FirmWareSelected);
            RequestClose.Invoke(new DialogResult(ButtonResult.OK, result));
        }
        #endregion

    }
}
