/*
 * Drives the all-devices screen. It loads stored devices from the SQLite access service, loads the
 * sessions and session details of the selected device, and connects to or disconnects from a meter
 * through the Modbus service. A connection starts in one of three ways: reconnect a stored device
 * from its saved connection setting, open an Ethernet or serial dialog whose settings are saved
 * and then searched, or scan several serial settings and pick from the results. Each connect call
 * passes Authentication as a callback, which shows login dialogs on the UI thread. Command
 * availability follows the Modbus connection type, and each connection change re-evaluates the
 * commands and reloads the device list.
 */
using Prism.Commands;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Managers;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.AllDevices.Models;
using Telecom.Flowmeter.Modules.AllDevices.Properties;
using Telecom.Flowmeter.Modules.AllDevices.UserControls;
using Telecom.Flowmeter.Modules.AllDevices.Views;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Core;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Settings;
using Unity;

namespace Telecom.Flowmeter.Modules.AllDevices.ViewModels
{
    /// <summary>
    /// View model behind the all-devices module; Modbus, SQLite, notification and busy-indicator
    /// services come from the UnloadableViewModel base.
    /// </summary>
    internal class AllDevicesViewModel : UnloadableViewModel
    {
        #region Fileds
        /// <summary>
        /// Bound to the session grid's row-details mode; set to Collapsed when the selected session
        /// has no details so no empty details row opens.
        /// </summary>
        private DataGridRowDetailsVisibilityMode _ShowRowDetails;

        /// <summary>
        /// Device models wrapped with their live Modbus status; each one is disposable and is
        /// disposed when the list is rebuilt or this view model is disposed.
        /// </summary>
        private ObservableCollection<DeviceWithStatusModel> _Devices;
        private DeviceWithStatusModel _SelectedDevice;
        private SessionModel _SelectedSession;
        private ObservableCollection<SessionModel> _Sessions;

        private DelegateCommand<DeviceWithStatusModel> _ConnectDeviceCommand;
        private DelegateCommand<DeviceWithStatusModel> _DeleteDeviceCommand;
        private DelegateCommand _DisconnectDeviceCommand;
        private DelegateCommand _RefreshDeviceCommand;
        private DelegateCommand _EthernetConnectionCommand;
        private DelegateCommand _SerialConnectionCommand;
        private DelegateCommand _FindDeviceCommand;

        /// <summary>
        /// Child view model for recording and importing diagnostic sessions; it raises
        /// SessionImported, which triggers a device reload here.
        /// </summary>
        private RecordingDiagnosticSessionViewModel _RecordingDiagnosticSession;

        private ISettingsService _settingsService;
        private IDialogService _dialogService;
        #endregion Fileds

        #region Constructors
        /// <summary>
        /// Builds the commands, creates the recording child and loads the device list once.
        /// </summary>
        public AllDevicesViewModel(IUnityContainer container, ISettingsService settingsService
            , IDialogService dialogService) : base(container, Resources.ModuleTitle)
        {
            _dialogService = dialogService;
            _settingsService = settingsService;
            // The serial, Ethernet, search and per-device connect commands share the CanConnected
            // guard, so they are all disabled while any device is connected.
            SerialConnectionCommand = new DelegateCommand(SerialConnectionExecute, CanConnected);
            EthernetConnectionCommand = new DelegateCommand(EthernetConnectionExecute, CanConnected);
            DisconnectDeviceCommand = new DelegateCommand(DisconnectDeviceExecute, CanDisconnected);
            RefreshDeviceCommand = new DelegateCommand(RefreshDeviceExecute);
            ConnectDeviceCommand = new DelegateCommand<DeviceWithStatusModel>(ConnectDeviceExecute, _ => CanConnected());
            DeleteDeviceCommand = new DelegateCommand<DeviceWithStatusModel>(DeleteDeviceExecute);
            FindDeviceCommand = new DelegateCommand(FindDeviceExecute, CanConnected);

            // Created before any selection can happen, because the SelectedDevice setter calls
            // SetDevice on it.
            RecordingDiagnosticSession = new RecordingDiagnosticSessionViewModel(container);
            RecordingDiagnosticSession.SessionImported += RecordingDiagnosticSession_SessionImported;

            GetDevices();
        }


        /// <summary>
        /// Reloads devices and sessions after an import. Dispatcher.Invoke runs the reload on the
        /// UI thread whatever thread raised the event, because it replaces collections bound to the
        /// view.
        /// </summary>
        private void RecordingDiagnosticSession_SessionImported(object sender, System.EventArgs e)
        {
            DispatcherExtension.Dispatcher.Invoke(() =>
            {
                RefreshDeviceExecute();
            });
        }
        #endregion Constructors

        #region IDisposable
        /// <summary>
        /// Unhooks the session Description handlers and the import event so this instance no longer
        /// receives them, disposes each device model, then clears both collections before the base
        /// cleanup.
        /// </summary>
        public override void Dispose()
        {
            if (Sessions != null)
            {
                foreach (var item in Sessions)
                {
                    item.PropertyChanged -= SessionDescription_Changed;
                }
            }

            RecordingDiagnosticSession.SessionImported -= RecordingDiagnosticSession_SessionImported;

            foreach (var item in Devices)
            {
                item.Dispose();
            }
            Devices = null;
            Sessions = null;
            base.Dispose();
        }
        #endregion IDisposable

        #region Methods
        /// <summary>
        /// Rebuilds Devices from the database and keeps the current selection by device id rather
        /// than by reference, since every model is new. For example, if device 7 was selected, the
        /// new model with Id 7 is selected again; if device 7 no longer exists, FirstOrDefault
        /// gives null and the selection clears. Old models are disposed only after the new list is
        /// assigned. Sessions are then reloaded, and IsBusy is reset in finally even if the query
        /// throws.
        /// </summary>
        private void GetDevices()
        {
            try
            {
                IsBusy = true;
                int? selectId = null;
                if (SelectedDevice != null)
                {
                    selectId = SelectedDevice.BaseDevice.Id;
                }
                var oldDevices = Devices;
                Devices = new ObservableCollection<DeviceWithStatusModel>(SqliteAccessService.Devices
                    .GetAll().Select(e => new DeviceWithStatusModel(e, ModbusService)));
                if (oldDevices != null)
                {
                    foreach (var item in oldDevices)
                    {
                        item.Dispose();
                    }
                }
                if (selectId.HasValue)
                {
                    SelectedDevice = Devices.FirstOrDefault(e => e.BaseDevice.Id == selectId);
                }
                GetSessions();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Called when the Modbus connection changes. It re-evaluates every command guard so the
        /// buttons match the new connection type, then reloads the device list so the status shown
        /// for each device is current.
        /// </summary>
        protected override async void ModbusServiceConnectionChanged(ConnectDeviceEventArg e)
        {
            base.ModbusServiceConnectionChanged(e);
            EthernetConnectionCommand.RaiseCanExecuteChanged();
            SerialConnectionCommand.RaiseCanExecuteChanged();
            FindDeviceCommand.RaiseCanExecuteChanged();

            DisconnectDeviceCommand.RaiseCanExecuteChanged();
            ConnectDeviceCommand.RaiseCanExecuteChanged();
            DeleteDeviceCommand.RaiseCanExecuteChanged();
            GetDevices();
        }

        /// <summary>
        /// Reconnects a stored device on a thread-pool thread. Its saved ConnectionSetting is
        /// deserialized into a connection profile and its device type is read from the database by
        /// id. The busy indicator cannot be cancelled, and the token source is never cancelled
        /// here. A failed result is shown through ShowPromise; an exception hides the indicator and
        /// shows an error.
        /// </summary>
        private void ConnectDeviceExecute(DeviceWithStatusModel model)
        {
            Task.Run(async () =>
            {
                var cancellationToken = new CancellationTokenSource();
                BusyIndicatorService.Show(new BusyIndicatorWait
                {
                    Title = Resources.ConnectDevice,
                    CanCancel = false
                });
                try
                {
                    var profile = model.BaseDevice.ConnectionSetting.Deserialize<IConnectionSetting>();
                    var deviceType = SqliteAccessService.DeviceTypes.Get(model.BaseDevice.DeviceType.Id);
                    var state = await ModbusService
                        .ConnectDeviceAsync(profile, cancellationToken.Token, deviceType, Authentication);
                    if (!state.Result)
                    {
                        NotificationService.ShowPromise(state, true);
                    }
                    BusyIndicatorService.Hide();
                }
                catch (Exception ex)
                {
                    BusyIndicatorService.Hide();
                    NotificationService.ShowError(ex, true);
                }
            });
        }

        /// <summary>
        /// Loads the details of the selected session on a thread-pool thread. When there is no
        /// selection or no detail rows, row details are collapsed. Otherwise row details are shown
        /// for the selected row and the rows are attached to the session model.
        /// </summary>
        private void GetSessionDetail()
        {
            Task.Run(() =>
            {
                if (SelectedSession == null)
                {
                    ShowRowDetails = DataGridRowDetailsVisibilityMode.Collapsed;
                    return;
                }

                var sessionDetails = SqliteAccessService.SessionDetails.GetAllBySessionId(SelectedSession.Id);

                if (sessionDetails == null || sessionDetails.Count == 0)
                {
                    ShowRowDetails = DataGridRowDetailsVisibilityMode.Collapsed;
                    return;
                }

                ShowRowDetails = DataGridRowDetailsVisibilityMode.VisibleWhenSelected;
                SelectedSession.SessionDetails = new ObservableCollection<SessionDetailModel>(sessionDetails);
            });
        }

        /// <summary>
        /// Reloads the sessions of the selected device in the background; with no device, both the
        /// session list and the selection are cleared.
        /// </summary>
        private async void GetSessions()
        {
            await Task.Run(() =>
            {
                if (SelectedDevice == null)
                {
                    SelectedSession = null;
                    Sessions = null;
                    return;
                }

                var sessions = SqliteAccessService.Sessions.GetAll(SelectedDevice.BaseDevice.Id);

                // Handlers are removed from the outgoing models before the collection is replaced,
                // so edits to those models no longer write to the database.
                if (Sessions != null)
                {
                    foreach (var item in Sessions)
                    {
                        item.PropertyChanged -= SessionDescription_Changed;
                    }
                }

                if (sessions != null)
                {
                    Sessions = new ObservableCollection<SessionModel>(sessions);
                    foreach (var item in Sessions)
                    {
                        // Each loaded session is hooked so that an edit to its description is
                        // saved at once.
                        item.PropertyChanged += SessionDescription_Changed;
                    }
                    if (SelectedSession != null)
                    {
                        // Reselects by Id because the new list holds new model instances.
                        // Assigning it runs the SelectedSession setter, which reloads the session
                        // details.
                        SelectedSession = Sessions.FirstOrDefault(e => e.Id == SelectedSession.Id);
                    }
                }
            });
        }

        /// <summary>
        /// Saves a session to the database when its Description property changes. Changes to any
        /// other property, including SessionDetails being filled in, are ignored.
        /// </summary>
        private void SessionDescription_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SessionModel.Description))
            {
                if (sender is SessionModel sessionModel)
                {
                    SqliteAccessService.Sessions.Update(sessionModel);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation with Yes/No/Cancel, and only Yes deletes. The list is reloaded
        /// only when the delete reports success; IsBusy is cleared in finally either way.
        /// </summary>
        private async void DeleteDeviceExecute(DeviceWithStatusModel device)
        {
            var resultAdd = MessageBox.Show(Resources.RemoveDevice, Resources.DeviceRemoval,
                    MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (resultAdd != MessageBoxResult.Yes)
            {
                return;
            }
            IsBusy = true;
            try
            {
                if (SqliteAccessService.Devices.Delete(device.BaseDevice))
                {
                    GetDevices();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Manual refresh, also used after a session import; it reloads devices and sessions.
        /// </summary>
        private async void RefreshDeviceExecute()
        {
            GetDevices();
        }

        /// <summary>
        /// Asks the Modbus service to disconnect. An exception is shown as an error notification;
        /// the command guards are updated through ModbusServiceConnectionChanged.
        /// </summary>
        private async void DisconnectDeviceExecute()
        {
            try
            {
                await ModbusService.DisconnectDeviceAsync();
            }
            catch (Exception ex)
            {
                NotificationService.ShowError(ex, true);
            }
        }

        /// <summary>
        /// Opens the Ethernet dialog with the last saved profile under the "Ethernet" key. On OK it
        /// saves the returned "ethernetSetting" under the same key, so the dialog opens with it
        /// next time, and then searches with it.
        /// </summary>
        private void EthernetConnectionExecute()
        {
            _dialogService.ShowDialog(nameof(EthernetConnectionView), new DialogParameters
            {
                { "profile", _settingsService.ReadRegister<EthernetSettingModel>("Ethernet") }
            }, async dialogResult =>
            {
                if (dialogResult.Result == ButtonResult.OK)
                {
                    var ethernetSetting = dialogResult.Parameters.GetValue<EthernetSettingModel>("ethernetSetting");
                    _settingsService.WriteRegister("Ethernet", ethernetSetting);
                    await FindDevicesAsync(ethernetSetting);
                }
            });
        }

        /// <summary>
        /// Serial counterpart of the Ethernet flow. The saved profile and the dialog result both
        /// use the "SerialPort" key.
        /// </summary>
        private void SerialConnectionExecute()
        {
            _dialogService.ShowDialog(nameof(SerialConnectionView), new DialogParameters
            {
                { "profile", _settingsService.ReadRegister<SerialPortSettingModel>("SerialPort") }
            }, async dialogResult =>
            {
                if (dialogResult.Result == ButtonResult.OK)
                {
                    var serialPortSetting = dialogResult.Parameters.GetValue<SerialPortSettingModel>("SerialPort");
                    _settingsService.WriteRegister("SerialPort", serialPortSetting);
                    await FindDevicesAsync(serialPortSetting);
                }
            });
        }

        /// <summary>
        /// Searches on a single connection setting; a null setting does nothing. The busy
        /// indicator's cancel button cancels the search token. The indicator is hidden before
        /// branching so it does not stay over the next dialog. With more than one device found, the
        /// choice dialog opens on the UI thread; with exactly one, it connects directly using that
        /// device's type; with none, an info notice is shown.
        /// </summary>
        private async Task FindDevicesAsync(IConnectionSetting connectionSetting)
        {
            if (connectionSetting == null)
            {
                return;
            }

            var cancellationToken = new CancellationTokenSource();
            var busyIndicator = new BusyIndicatorWait
            {
                Title = Resources.DeviceSearch,
                CancelCallback = () =>
                {
                    cancellationToken.Cancel();
                }
            };
            BusyIndicatorService.Show(busyIndicator);
            try
            {
                var foundDevices = await ModbusService.FindDevicesAsync(connectionSetting, cancellationToken.Token);
                BusyIndicatorService.Hide();
                if (foundDevices != null && foundDevices.Any())
                {
                    if (foundDevices.Count() > 1)
                    {
                        DispatcherExtension.Dispatcher.Invoke(() => FoundDevicesExecute(foundDevices));
                    }
                    else
                    {
                        await SerialConnect(connectionSetting, foundDevices.First().DeviceType);
                    }
                }
                else
                {
                    NotificationService.ShowInfo(Resources.DeviceNotFound, true);
                }
            }
            catch (Exception ex)
            {
                BusyIndicatorService.Hide();
                NotificationService.ShowError(ex, true);
            }
        }

        /// <summary>
        /// Connects with an explicit profile and device type on a thread-pool thread behind a
        /// non-cancellable indicator. On a failed result it shows the result message, when there is
        /// one, as info, followed by the inner exception message as an error. Exceptions hide the
        /// indicator and are shown as errors.
        /// </summary>
        private async Task SerialConnect(IConnectionSetting profile, DeviceTypeModel deviceType)
        {
            var cancellationToken = new CancellationTokenSource();
            var busyIndicator = new BusyIndicatorWait
            {
                Title = Resources.ConnectDevice,
                CanCancel = false
            };
            BusyIndicatorService.Show(busyIndicator);
            await Task.Run(async () =>
            {
                try
                {
                    var state = await ModbusService.ConnectDeviceAsync(profile, cancellationToken.Token, deviceType, Authentication);
                    if (!state.Result)
                    {
                        if (!string.IsNullOrEmpty(state.Message))
                        {
                            NotificationService.ShowInfo(state.Message, true);
                        }

                        NotificationService.ShowError(state.InnerException?.Message, true);
                    }
                    BusyIndicatorService.Hide();
                }
                catch (Exception ex)
                {
                    BusyIndicatorService.Hide();
                    NotificationService.ShowError(ex, true);
                }
            });
        }

        /// <summary>
        /// Credential callback passed to ConnectDeviceAsync; it can be called off the UI thread, so
        /// the dialogs are shown through Dispatcher.Invoke. Prism's ShowDialog is modal, so the
        /// callback has set retValue before it is returned. A cancelled login returns null.
        /// </summary>
        private IdentityModel Authentication(DeviceTypeModel deviceType)
        {
            return DispatcherExtension.Dispatcher.Invoke(() =>
            {
                IdentityModel retValue = null;
                _dialogService.ShowDialog("AuthenticationView", new DialogParameters
                {
                    { "deviceType", deviceType }
                }, dialogResult =>
                {
                    if (dialogResult.Result != ButtonResult.OK)
                    {
                        return;
                    }

                    var user = dialogResult.Parameters.GetValue<UserModel>("user");
                    var password = dialogResult.Parameters.GetValue<string>("password");
                    // An "Operator" login needs a second confirmation in PasswordView, except on
                    // the device type whose code is 500. If that confirmation is not OK, no
                    // identity is returned.
                    if (user.Login == "Operator" && (int)deviceType.Code != 500)
                    {
                        if (ShowPassworDialog(deviceType))
                        {
                            retValue = new IdentityModel(user, password);
                        }
                    }
                    else
                    {
                        retValue = new IdentityModel(user, password);
                    }
                });
                return retValue;
            });
        }

        /// <summary>
        /// Shows the password dialog for the device type. It returns true only when the dialog
        /// closes with OK, relying on the modal dialog having run its callback before the return.
        /// </summary>
        private bool ShowPassworDialog(DeviceTypeModel deviceType)
        {
            bool codeReturn = false;
            _dialogService.ShowDialog("PasswordView", new DialogParameters
            {
                { "deviceType", deviceType }
            }, dialogResult =>
            {
                if (dialogResult.Result == ButtonResult.OK)
                {
                    codeReturn = true;
                }
            });
            return codeReturn;
        }

        /// <summary>
        /// Multi-setting serial scan. The dialog is given the number of known device types and
        /// returns the serial settings to try. A progress indicator runs from 0 to the number of
        /// settings and can cancel the scan token. The callback advances progress by each reported
        /// increment and collects every non-null match. The indicator is hidden in finally on every
        /// path.
        /// </summary>
        private void FindDeviceExecute()
        {
            _dialogService.ShowDialog(nameof(FindDeviceView), new DialogParameters
            {
                { "deviceTypeCount", SqliteAccessService.DeviceTypes.Count() }
            }, async dialogResult =>
            {
                if (dialogResult.Result != ButtonResult.OK)
                {
                    return;
                }
                try
                {
                    var findSerialSettings = dialogResult.Parameters.GetValue<IEnumerable<FindSerialSettingModel>>("findSerialSetting");
                    var cancellationToken = new CancellationTokenSource();
                    var foundDevices = new List<FoundDeviceModel>();
                    var busyIndicator = new BusyIndicatorProgress(0, findSerialSettings.Count())
                    {
                        Title = Resources.DeviceSearch,
                        ShowProgress = true,
                        CancelCallback = () => cancellationToken.Cancel()
                    };
                    BusyIndicatorService.Show(busyIndicator);
                    await new FindDeviceService(SqliteAccessService)
                        .FindDevicesAsync(findSerialSettings, cancellationToken.Token, (increment, foundDeviceModel) =>
                    {
                        busyIndicator.Value += increment;

                        if (foundDeviceModel != null)
                        {
                            foundDevices.Add(foundDeviceModel);
                        }
                    });

                    if (foundDevices.Count > 0)
                    {
                        // Keeps one result per slave address, the one found at the highest baud
                        // rate. After sorting by BaudRate, each address group keeps that order, so
                        // Last is the fastest. For example, address 1 found at 9600 and at 19200
                        // leaves only the 19200 entry.
                        FoundDevicesExecute(foundDevices
                            .OrderBy(e => e.Connection.BaudRate)
                            .GroupBy(e => e.Connection.SlaveAddress)
                            .Select(e => e.Last()).ToArray());
                    }
                    else
                    {
                        NotificationService.ShowInfo(Resources.NoDevicesFound, true);
                    }
                }
                catch (Exception ex)
                {
                    NotificationService.ShowError(ex, true);
                }
                finally
                {
                    BusyIndicatorService.Hide();
                }
            });
        }

        /// <summary>
        /// Shows the list of found devices. On OK it copies the chosen scan setting field by field
        /// into a SerialPortSettingModel and connects on a background thread with the chosen device
        /// type.
        /// </summary>
        private void FoundDevicesExecute(IEnumerable<FoundDeviceModel> foundDevices)
        {
            _dialogService.ShowDialog(nameof(FoundDevicesView), new DialogParameters
                {
                    { "foundDevices", foundDevices }
                }, dialogResult =>
                {
                    if (dialogResult.Result != ButtonResult.OK)
                    {
                        return;
                    }

                    Task.Run(async () =>
                    {
                        var serialPortSetting = dialogResult.Parameters.GetValue<FindSerialSettingModel>("serialPortSetting");
                        var deviceType = dialogResult.Parameters.GetValue<DeviceTypeModel>("deviceType");
                        await SerialConnect(new SerialPortSettingModel
                        {
                            SlaveAddress = serialPortSetting.SlaveAddress,
                            BaudRate = serialPortSetting.BaudRate,
                            DataBit = serialPortSetting.DataBit,
                            Parity = serialPortSetting.Parity,
                            PortName = serialPortSetting.PortName,
                            Protocol = serialPortSetting.Protocol,
                            StopBits = serialPortSetting.StopBits,
                            Timeout = serialPortSetting.Timeout
                        }, deviceType);
                    });
                });
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Exposed so the view can bind the recording and import panel.
        /// </summary>
        public RecordingDiagnosticSessionViewModel RecordingDiagnosticSession
        {
            get => _RecordingDiagnosticSession;
            set => SetProperty(ref _RecordingDiagnosticSession, value);
        }

        public DataGridRowDetailsVisibilityMode ShowRowDetails
        {
            get => _ShowRowDetails;
            set => SetProperty(ref _ShowRowDetails, value);
        }





        /// <summary>
        /// Searching and connecting are allowed only while no device is connected (connection type
        /// Disconnection).
        /// </summary>
        private bool CanConnected()
        {
            return ModbusService.ConnectionType == ConnectionTypeEnum.Disconnection;
        }
        /// <summary>
        /// Disconnecting is possible only while a device is connected (on line or off line).
        /// </summary>
        private bool CanDisconnected()
        {
            return ModbusService.ConnectionType == ConnectionTypeEnum.OnLine ||
                    ModbusService.ConnectionType == ConnectionTypeEnum.OffLine;
        }
        /// <summary>
        /// Not assigned or read in this class.
        /// </summary>
        private Action<DeviceWithStatusModel> DeleteDevice { get; set; }

        public DelegateCommand DisconnectDeviceCommand
        {
            get => _DisconnectDeviceCommand;
            private set => SetProperty(ref _DisconnectDeviceCommand, value);
        }

        public DelegateCommand RefreshDeviceCommand
        {
            get => _RefreshDeviceCommand;
            private set => SetProperty(ref _RefreshDeviceCommand, value);
        }
        public DelegateCommand SerialConnectionCommand
        {
            get => _SerialConnectionCommand;
            private set => SetProperty(ref _SerialConnectionCommand, value);
        }
        public DelegateCommand EthernetConnectionCommand
        {
            get => _EthernetConnectionCommand;
            private set => SetProperty(ref _EthernetConnectionCommand, value);
        }
        public DelegateCommand FindDeviceCommand
        {
            get => _FindDeviceCommand;
            private set => SetProperty(ref _FindDeviceCommand, value);
        }
        /// <summary>
        /// Replaced as a whole by GetDevices rather than edited in place, so the view rebinds to
        /// each new list.
        /// </summary>
        public ObservableCollection<DeviceWithStatusModel> Devices
        {
            get => _Devices;
            private set => SetProperty(ref _Devices, value);
        }



        /// <summary>
        /// Publicly settable for binding, but filled by GetSessions, which also manages the
        /// Description handlers of its items.
        /// </summary>
        public ObservableCollection<SessionModel> Sessions
        {
            get => _Sessions;
            set => SetProperty(ref _Sessions, value);
        }




        /// <summary>
        /// Selecting a session loads its details. Clearing the selection skips the load, so
        /// ShowRowDetails keeps its last value.
        /// </summary>
        public SessionModel SelectedSession
        {
            get => _SelectedSession;
            set
            {
                SetProperty(ref _SelectedSession, value);
                if (_SelectedSession != null)
                {
                    GetSessionDetail();
                }
            }
        }




        /// <summary>
        /// Each assignment reloads the sessions for the new device and passes the device, possibly
        /// null, to the recording view model. This also happens when GetDevices restores the
        /// selection.
        /// </summary>
        public DeviceWithStatusModel SelectedDevice
        {
            get => _SelectedDevice;
            set
            {
                SetProperty(ref _SelectedDevice, value);
                GetSessions();
                RecordingDiagnosticSession.SetDevice(SelectedDevice);
            }
        }

        /// <summary>
        /// Per-row delete command with no guard, so deleting is allowed in any connection state.
        /// </summary>
        public DelegateCommand<DeviceWithStatusModel> DeleteDeviceCommand
        {
            get => _DeleteDeviceCommand;
            private set => SetProperty(ref _DeleteDeviceCommand, value);
        }

        /// <summary>
        /// Per-row connect command; its parameter is ignored by the guard, which only checks that
        /// nothing is connected.
        /// </summary>
        public DelegateCommand<DeviceWithStatusModel> ConnectDeviceCommand
        {
            get => _ConnectDeviceCommand;
            private set => SetProperty(ref _ConnectDeviceCommand, value);
        }

        #endregion Properties

    }
}
