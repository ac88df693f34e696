/*
 * Shows a connected device's registers both as a grouped tree and as a flat, filterable grid. It
 * lets the user read, write, search and auto-refresh register values over Modbus, and export a
 * played-back diagnostic session to an Excel workbook. On first load, GetItemSource builds the
 * group tree from SQLite, flattens its non-system registers into the grid source ordered by
 * address, reads current values once, and wraps the grid source in a collection view filtered on
 * each register's Visibility. Search, register selection and filtering only toggle that Visibility
 * flag and refresh the view, without rebuilding the grid source. Auto-update runs a polling loop
 * tied to a CancellationTokenSource that OnUnLoad cancels and OnLoad restarts.
 */
using Telecom.Flowmeter.BusinessAccess.Extensions;
using Telecom.Flowmeter.BusinessAccess.Filters;
using Telecom.Flowmeter.BusinessAccess.Managers;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Behaviors;
using Telecom.Flowmeter.Common.Infrastructure.Constants;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Design.Models;
using Telecom.Flowmeter.Modules.DeviceRegisters.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Prism.Commands;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess;
using RegisterModel = Telecom.Flowmeter.Modules.DeviceRegisters.Models.RegisterModel;
using GroupModel = Telecom.Flowmeter.Modules.DeviceRegisters.Models.GroupModel;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.ViewModels
{
    public class DeviceRegistersViewModel : NotUnloadableViewModel
    {
        /// <summary>
        /// Pause in milliseconds between polling rounds in AutoUpdate. It applies after a
        /// successful read and after a failed one, so a failing device is polled at most about once
        /// per second.
        /// </summary>
        private const int AUTO_UPDATE_INTERVAL = 1000;
        /// <summary>
        /// Number of per-sensor data bytes written as numbered columns in the sensor sheet. Each
        /// sensor's six extra fields start right after these bytes in the frame, at Offset +
        /// DATA_LENGTH.
        /// </summary>
        private const int DATA_LENGTH = 226;

        /// <summary>
        /// Group hierarchy for the tree view. The grid source holds the same RegisterModel
        /// instances flattened out of this tree, so a value or visibility change made through one
        /// shows in the other.
        /// </summary>
        private ObservableCollection<GroupModel> _TreeViewItemsSource;
        private ObservableCollection<RegisterModel> _DataGridItemsSource;
        /// <summary>
        /// Default collection view over the grid source, filtered on Visibility. Refresh must be
        /// called after visibility changes, because the filter is not re-evaluated when a row's
        /// property changes.
        /// </summary>
        private ICollectionView _DataGridView;
        private IModbus _modbusService;
        private string _SearchText;
        private bool _IsReadOnly;
        private bool _IsAutoUpdate;
        /// <summary>
        /// Remembers whether auto-update was on when the view was unloaded, so OnLoad can turn it
        /// back on.
        /// </summary>
        private bool _isAutoUpdateState;
        /// <summary>
        /// True while the grid is in its unfiltered state. It stops SearchText from running a reset
        /// pass again for every short or empty text after the first one.
        /// </summary>
        private bool _resetSearch = true;
        /// <summary>
        /// Token source of the running AutoUpdate loop; that loop's continuation sets it back to
        /// null when it ends.
        /// </summary>
        private CancellationTokenSource _autoUpdateToken;
        private RegisterModel _SelectedItem;
        private ObservableCollection<BaseViewModel> _Views;
        private BaseViewModel _SelectedView;
        private DelegateCommand _WriteValueCommand;
        private DelegateCommand _ClearSearchTextCommand;
        private DelegateCommand _ReadValueCommand;
        private DelegateCommand _RefreshRegistersCommand;
        private DelegateCommand _ExpandCommand;
        private DelegateCommand _CollapseCommand;
        private IDialogService _dialogService;
        /// <summary>
        /// Registers used for the grid filter and the Excel export. They are loaded from SQLite for
        /// the device and firmware, and replaced by the dialog's choice in SelectRegistersExecute.
        /// </summary>
        private ObservableCollection<RegisterModel> _IncludedRegisters;
        /// <summary>
        /// Full register list passed to the selection dialog as the set of choices.
        /// </summary>
        private ObservableCollection<RegisterModel> _AllRegisters;
        private bool _IsValid;
        private DelegateCommand _SelectRegistersCommand;
        private DelegateCommand _SaveRegistersCommand;
        /// <summary>
        /// Raised when IncludedRegisters, AllRegisters or IsValid is set, so listeners can re-read
        /// IsValid.
        /// </summary>
        public event EventHandler IsValidChanged;
        /// <summary>
        /// Diagnostic session taken from the broadcasting service when the view model is built. It
        /// is the only source of frames, registers and sensor layout for the export.
        /// </summary>
        private BusinessAccess.Models.DiagnosticSessionPlayBackModel session;
        private BusinessAccess.ISqliteAccessService _sqliteAccessService;
        private bool _isCanScroll;


        /// <summary>
        /// Commands are created first. Write depends on CanExecuteWrite and Read on there being a
        /// selection, and both are re-queried whenever SelectedItem changes. The connection handler
        /// keeps CanExportDiagnosticSession in step with the connection type.
        /// </summary>
        public DeviceRegistersViewModel(Unity.IUnityContainer container, IDialogService dialogService, BusinessAccess.ISqliteAccessService sqliteAccessService, IModbus modbusService) : base(container)
        {
            ExpandCommand = new DelegateCommand(ExpandExecute);
            CollapseCommand = new DelegateCommand(CollapseExecute);
            ClearSearchTextCommand = new DelegateCommand(ClearSearchTextExecute);
            RefreshRegistersCommand = new DelegateCommand(RefreshRegistersExecute);
            WriteValueCommand = new DelegateCommand(WriteValueExecute, CanExecuteWrite);
            ReadValueCommand = new DelegateCommand(ReadValueExecute, () => SelectedItem != null);
            SelectRegistersCommand = new DelegateCommand(SelectRegistersExecute);
            SaveRegistersCommand = new DelegateCommand(SaveRegistersExecute);
            _dialogService = dialogService;
            _modbusService = modbusService;
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
            _sqliteAccessService = sqliteAccessService;
            session = _modbusService.Broadcasting.DiagnosticSession;

        }

        /// <summary>
        /// Only re-raises the export visibility, because CanExportDiagnosticSession is computed
        /// from the connection type and roles each time it is read rather than stored.
        /// </summary>
        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            RaisePropertyChanged("CanExportDiagnosticSession");
        }

        public DelegateCommand WriteValueCommand
        {
            get { return _WriteValueCommand; }
            private set { SetProperty(ref _WriteValueCommand, value); }
        }

        public DelegateCommand ClearSearchTextCommand
        {
            get { return _ClearSearchTextCommand; }
            private set { SetProperty(ref _ClearSearchTextCommand, value); }
        }

        public DelegateCommand SelectRegistersCommand
        {
            get { return _SelectRegistersCommand; }
            set { SetProperty(ref _SelectRegistersCommand, value); }
        }

        public DelegateCommand SaveRegistersCommand
        {
            get { return _SaveRegistersCommand; }
            set { SetProperty(ref _SaveRegistersCommand, value); }
        }

        public DelegateCommand ReadValueCommand
        {
            get { return _ReadValueCommand; }
            private set { SetProperty(ref _ReadValueCommand, value); }
        }

        public DelegateCommand RefreshRegistersCommand
        {
            get { return _RefreshRegistersCommand; }
            private set { SetProperty(ref _RefreshRegistersCommand, value); }
        }

        public DelegateCommand ExpandCommand
        {
            get { return _ExpandCommand; }
            private set { SetProperty(ref _ExpandCommand, value); }
        }

        public DelegateCommand CollapseCommand
        {
            get { return _CollapseCommand; }
            private set { SetProperty(ref _CollapseCommand, value); }
        }

        public ObservableCollection<GroupModel> TreeViewItemsSource
        {
            get { return _TreeViewItemsSource; }
            set { SetProperty(ref _TreeViewItemsSource, value); }
        }

        public ICollectionView DataGridView
        {
            get { return _DataGridView; }
            set { SetProperty(ref _DataGridView, value); }
        }

        /// <summary>
        /// Private, yet it still raises PropertyChanged; bindings reach the rows through
        /// DataGridView instead.
        /// </summary>
        private ObservableCollection<RegisterModel> DataGridItemsSource
        {
            get { return _DataGridItemsSource; }
            set { SetProperty(ref _DataGridItemsSource, value); }
        }

        public BaseViewModel SelectedView
        {
            get { return _SelectedView; }
            set { SetProperty(ref _SelectedView, value); }
        }

        public ObservableCollection<BaseViewModel> Views
        {
            get { return _Views; }
            private set { SetProperty(ref _Views, value); }
        }

        /// <summary>
        /// HasPermission runs first and returns false for a null selection. That short-circuits the
        /// expression, so SelectedItem.IsReadOnly is never read on null.
        /// </summary>
        private bool CanExecuteWrite()
        {
            return HasPermission() && !SelectedItem.IsReadOnly;
        }

        /// <summary>
        /// Write permission comes from the selected register's permission list. The result is true
        /// only if some entry has the current user's id and Write set; no selection yields false.
        /// </summary>
        private bool HasPermission()
        {
            if (SelectedItem == null)
            {
                return false;
            }
            var identity = ModbusService.AuthService.CurrentUser.Identity;
            return SelectedItem.Permissions.Any(e => e.UserId == identity.User.Id && e.Write == true);
        }

        /// <summary>
        /// Loads the device's registers for its firmware from SQLite on a worker thread, with an
        /// empty RegisterFilter, ordered by address. Each call builds new RegisterModel instances,
        /// so the lists filled from it share no objects with the grid rows or with each other.
        /// </summary>
        private async Task<IEnumerable<RegisterModel>> GetRegisters()
        {
            IEnumerable<RegisterModel> model = await Task.Run(() =>
            {
                var device = _modbusService.ConnectedDevice.Device;
                var entities = _sqliteAccessService.Registers.GetAll(device.Id,
                    device.FirmWareId, new RegisterFilter());
                return entities.OrderBy(e => e.Address).Select(e => new RegisterModel(e));
            });
            return model;
        }

        /// <summary>
        /// Both view models are created fresh; OnLoad selects the first, so the table view is shown
        /// initially.
        /// </summary>
        private ObservableCollection<BaseViewModel> GetViews()
        {
            return new ObservableCollection<BaseViewModel>()
            {
                new TableViewModel(),
                new TreeViewModel()
            };
        }

        /// <summary>
        /// On disconnect the polling loop is cancelled before the commands, views and data sources
        /// are set to null, so a pending round stops at its next delay or check.
        /// </summary>
        protected override void Disconnected()
        {
            base.Disconnected();

            if (_autoUpdateToken != null && !_autoUpdateToken.IsCancellationRequested)
            {
                _autoUpdateToken.Cancel();
            }

            ExpandCommand = null;
            CollapseCommand = null;
            ClearSearchTextCommand = null;
            RefreshRegistersCommand = null;
            WriteValueCommand = null;
            ReadValueCommand = null;
            Views = null;
            SelectedView = null;

            TreeViewItemsSource = null;
            DataGridItemsSource = null;
            DataGridView = null;
        }

        /// <summary>
        /// Expands every group on a worker thread: the top-level groups directly, and all nested
        /// groups through Recursion. IsBusy covers the whole pass.
        /// </summary>
        private async void ExpandExecute()
        {
            IsBusy = true;
            await Task.Run(() =>
            {
                foreach (var item in TreeViewItemsSource)
                {
                    item.IsExpanded = true;
                    if (item.Items != null)
                    {
                        Recursion(item.Items, true);
                    }
                }

            });
            IsBusy = false;
        }

        /// <summary>
        /// Sets IsExpanded on every nested GroupModel at any depth and skips RegisterModel leaves;
        /// both expand and collapse use it.
        /// </summary>
        private void Recursion(List<object> items, bool value)
        {
            foreach (var item in items)
            {
                var group = item as GroupModel;
                if (group != null)
                {
                    group.IsExpanded = value;
                    if (group.Items != null)
                    {
                        Recursion(group.Items, value);
                    }
                }
            }
        }

        /// <summary>
        /// Collects non-system registers from group items at any depth, in tree order;
        /// GetDataGridItemSource sorts them afterwards. Example: [reg A, group{reg B (system), reg
        /// C}] yields [A, C].
        /// </summary>
        private IEnumerable<RegisterModel> Recursion(List<object> items)
        {
            var regs = new List<RegisterModel>();
            foreach (var item in items)
            {
                if (item is RegisterModel && !((RegisterModel)item).IsSystem)
                    regs.Add(item as RegisterModel);
                if (item is GroupModel)
                {
                    var groupModel = item as GroupModel;
                    if (groupModel.Items != null)
                    {
                        regs.AddRange(Recursion(groupModel.Items));
                    }
                }
            }
            return regs;
        }

        /// <summary>
        /// Applies a search to tree items. Each group that has children is expanded before its
        /// items are visited, and each register is shown when reset is true or when its display
        /// name or address text contains pattern. Matching here is case-sensitive, unlike
        /// SearchExecute.
        /// </summary>
        private void SearchRecursion(List<object> items, string pattern, bool reset)
        {
            foreach (var item in items)
            {
                var reg = item as RegisterModel;
                var group = item as GroupModel;

                if (group != null)
                {
                    if (group.Items != null)
                    {
                        if (!group.IsExpanded)
                        {
                            group.IsExpanded = true;
                        }
                        SearchRecursion(group.Items, pattern, reset);
                    }
                }
                if (reg != null)
                {
                    if (reset)
                    {
                        reg.Visibility = Visibility.Visible;
                    }

                    else if (reg.DisplayName.IndexOf(pattern) >= 0 || reg.Address.ToString().IndexOf(pattern) >= 0)
                    {
                        reg.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        reg.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// A stored true wins. Otherwise the selected register's own flag decides, and with no
        /// selection the result is false.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                if (_IsReadOnly)
                {
                    return _IsReadOnly;
                }

                if (SelectedItem == null)
                {
                    return _IsReadOnly;
                }

                return SelectedItem.IsReadOnly;
            }
            private set { SetProperty(ref _IsReadOnly, value); }
        }

        /// <summary>
        /// Turning auto-update on starts a new AutoUpdate loop with its own token source; turning
        /// it off cancels the current loop. When a loop ends for any reason, its continuation
        /// clears the field and disposes that loop's source.
        /// </summary>
        public bool IsAutoUpdate
        {
            get { return _IsAutoUpdate; }
            set
            {
                SetProperty(ref _IsAutoUpdate, value);
                if (IsAutoUpdate)
                {
                    var tokenSource = new CancellationTokenSource();
                    _autoUpdateToken = tokenSource;
                    AutoUpdate(tokenSource.Token)
                        .ContinueWith((t) =>
                        {
                            // Compare-and-swap: if auto-update was switched off and on again
                            // before this loop ended, the field already holds the newer source. In
                            // that case it is left unchanged, so the new loop stays cancellable.
                            Interlocked.CompareExchange(ref _autoUpdateToken, null, tokenSource);
                            tokenSource.Dispose();
                        });
                }
                else
                {
                    _autoUpdateToken?.Cancel();
                }
            }
        }

        /// <summary>
        /// Hidden rather than Collapsed, so the export control keeps its layout space while not
        /// shown.
        /// </summary>
        public Visibility CanExportDiagnosticSession
        {
            get 
            {
                // Export is shown only while a recorded session is played back (offline), and only
                // to users with the service or developer role.
                if(_modbusService.ConnectionType != ConnectionTypeEnum.OffLine || (!_modbusService.AuthService.IsService && !_modbusService.AuthService.IsDeveloper))
                    return Visibility.Hidden;
                return Visibility.Visible;
            }
            
        }

        /// <summary>
        /// Each round reads all holding registers, then copies values from the connected device
        /// into grid rows with the same address. Rows with no matching device register keep their
        /// old value. Cancelling the token makes the pending Task.Delay throw, which ends the task
        /// as cancelled; the continuation set up in IsAutoUpdate still runs.
        /// </summary>
        private async Task AutoUpdate(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                var result = await ModbusService.ReadHoldingRegistersAsync();
                if (!result.IsSuccess || result.Result == null)
                {
                    // Доп. задержка, так как при ошибке
                    // обработка будет сразу завершена и цикл начнется сначала.
                    await Task.Delay(AUTO_UPDATE_INTERVAL, token);
                    continue;
                }

                // Values come from ConnectedDevice.GetByAddress; result is only checked for
                // success and for a non-null payload.
                foreach (var register in DataGridItemsSource)
                {
                    var model = ModbusService.ConnectedDevice.GetByAddress(register.Address);
                    if (model != null)
                    {
                        register.Value = model.Value;
                    }
                }
                await Task.Delay(AUTO_UPDATE_INTERVAL, token);
            }
        }

        /// <summary>
        /// One-off refresh using the same read-and-copy step as one AutoUpdate round, with IsBusy
        /// held for its duration.
        /// </summary>
        private async void RefreshRegistersExecute()
        {
            IsBusy = true;
            await ReadRegistersAsync();
            IsBusy = false;
        }

        /// <summary>
        /// A failed or empty read returns quietly and leaves every grid value unchanged.
        /// </summary>
        private async Task ReadRegistersAsync()
        {
            var result = await ModbusService.ReadHoldingRegistersAsync();
            if (!result.IsSuccess || result.Result == null)
            {
                return;
            }

            foreach (var register in DataGridItemsSource)
            {
                var model = ModbusService.ConnectedDevice.GetByAddress(register.Address);
                if (model != null)
                {
                    register.Value = model.Value;
                }
            }
        }

        /// <summary>
        /// Marks each grid row visible or collapsed on a worker thread, then refreshes the filtered
        /// view. A row matches when the pattern occurs, ignoring case, in its display name or
        /// address text; for example "12" matches addresses 12, 120 and 312. With reset true every
        /// row is shown.
        /// </summary>
        private async void SearchExecute(string pattern, bool reset)
        {
            IsBusy = true;
            await Task.Run(() =>
            {
                foreach (var item in DataGridItemsSource)
                {
                    if (reset)
                    {
                        item.Visibility = Visibility.Visible;
                    }
                    else if (item.DisplayName.IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0 || item.Address.ToString().IndexOf(pattern, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        item.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        item.Visibility = Visibility.Collapsed;
                    }
                }
            });

            // Exceptions from Refresh are caught and ignored, so IsBusy is still cleared
            // afterwards.
            try
            {
                DataGridView.Refresh();
            }
            catch
            {

            }

            IsBusy = false;

        }

        /// <summary>
        /// Finds the device's register with the selected address and reads only that one. A pending
        /// edit is cancelled only after a successful read, so a failed read keeps what the user
        /// typed. The read value is stored only when one was returned.
        /// </summary>
        private async void ReadValueExecute()
        {
            await Task.Run(async () =>
            {
                BusinessAccess.Models.RegisterModel reg = ModbusService.ConnectedDevice.Registers.FirstOrDefault(e => e.Address == SelectedItem.Address);
                var result = await ModbusService.ReadHoldingRegisterAsync(reg);
                if (!result.IsSuccess)
                {
                    return;
                }
                if (SelectedItem.IsEdit)
                {
                    SelectedItem.CancelEdit();
                }
                if (result.Result == null)
                {
                    return;
                }
                SelectedItem.Value = result.Result.Value;
            });
        }

        /// <summary>
        /// Writes the edited display value to the device register with the same address. Invalid
        /// input stops early, and a device-type register asks for confirmation, with anything but
        /// Yes cancelling. IsBusy is set only after these checks, and the finally block clears it
        /// on every path from there.
        /// </summary>
        private async void WriteValueExecute()
        {
            if (!SelectedItem.IsValid)
            {
                return;
            }

            if (SelectedItem.RegisterCode?.Code == RegisterCodeEnum.DeviceType && MessageBox.Show(Properties.Resources.ChangeValueDeviceTypeRegister,
                    Properties.Resources.Warning,
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Hand) != MessageBoxResult.Yes)
            {
                return;
            }
            IsBusy = true;
            try
            {
                // Any exception from converting the value or from the write ends in the catch
                // below, which shows one generic update error.
                var value = SelectedItem.DisplayValue.Convert();

                var result = await ModbusService.WriteRegisterAsync(
                    ModbusService.ConnectedDevice.Registers.FirstOrDefault(e => e.Address == SelectedItem.Address),
                    value);
                

                if (result.IsSuccess)
                {
                    // A successful write to the serial-number register also renames the stored
                    // device and saves it to SQLite. The name is taken from SelectedItem.Value,
                    // converted to text.
                    if (SelectedItem.RegisterCode?.Code == RegisterCodeEnum.SerialNumber)
                    {
                        ModbusService.ConnectedDevice.Device.Name = SelectedItem.Value.Convert<string>();
                        SqliteAccessService.Devices.Update(ModbusService.ConnectedDevice.Device);
                    }
                    NotificationService.ShowSuccess(string.Format(Properties.Resources.RegisterAddressChanged, SelectedItem.Address), true);

                    // Committing the edit only after success keeps a failed write's typed value
                    // editable.
                    if (SelectedItem.IsEdit)
                    {
                        SelectedItem.EndEdit();
                    }
                }
                else
                {
                    NotificationService.ShowPromise(result, true);
                }
            }
            catch (Exception)
            {
                NotificationService.ShowError(Properties.Resources.ErrorOccurredDuringUpdate, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Mirror of ExpandExecute: clears IsExpanded on every group at every depth on a worker
        /// thread.
        /// </summary>
        private async void CollapseExecute()
        {
            IsBusy = true;
            await Task.Run(() =>
            {
                foreach (var item in TreeViewItemsSource)
                {
                    item.IsExpanded = false;
                    if (item.Items != null)
                    {
                        Recursion(item.Items, false);
                    }
                }

            });
            IsBusy = false;
        }


        /// <summary>
        /// Searching starts only when the trimmed text has at least two characters, though the
        /// untrimmed text is the pattern. Shorter text resets the grid once. Example: "a" does
        /// nothing while the grid is already reset, "ab" filters and clears _resetSearch, and going
        /// back to "a" runs one reset pass and sets it again.
        /// </summary>
        public string SearchText
        {
            get { return _SearchText; }
            set
            {
                SetProperty(ref _SearchText, value);

                if (!string.IsNullOrEmpty(_SearchText) && _SearchText.Trim().Length >= 2)
                {
                    SearchExecute(_SearchText, false);
                    _resetSearch = false;

                }
                else
                {
                    if (!_resetSearch)
                    {
                        SearchExecute(_SearchText, true);
                    }
                    _resetSearch = true;
                }
            }
        }

        /// <summary>
        /// Opens the selection dialog with the included and full lists. On OK the returned list
        /// replaces IncludedRegisters, which raises IsValidChanged, and the grid is filtered to
        /// those addresses. Any other result leaves everything unchanged.
        /// </summary>
        private void SelectRegistersExecute()
        {
            var dialogParameters = new DialogParameters();
            dialogParameters.Add("selectedRegisters", IncludedRegisters);
            dialogParameters.Add("allRegisters", AllRegisters);

            _dialogService.ShowDialog("DeviceRegisterSelectionView", dialogParameters, dialogResult => {
            if (dialogResult.Result == ButtonResult.OK)
                {
                    // Получение списка выбранных регистров из диалога
                    var selectedRegisters = dialogResult.Parameters.GetValue<IEnumerable<RegisterModel>>("selectedRegisters");

                    // Использование списка selectedRegisters для дальнейших действий
                    // Например, заполнение таблицы или дерева регистров
                    IncludedRegisters = new ObservableCollection<RegisterModel>(selectedRegisters);

                    FilterRegistersExecute(false);
                }
            });
        }

        /// <summary>
        /// Exports the included registers with the session stored at construction. IsBusy stays set
        /// until the workbook is saved or the save dialog is dismissed.
        /// </summary>
        private async void SaveRegistersExecute()
        {
            IsBusy = true;
            await GenerateReport(IncludedRegisters, session);
            IsBusy = false;
        }

        /// <summary>
        /// True for any finite number; NaN and both infinities give false. The export uses it to
        /// write a blank cell instead of a non-finite float or double.
        /// </summary>
        public bool HasValue(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        /// <summary>
        /// Builds the workbook on a worker thread. It holds an info sheet, a list of the selected
        /// registers, and a data sheet with one row per session frame and one column per selected
        /// register; sessions with sensors also get a per-sensor sheet of raw bytes. Register
        /// values are sliced from each frame's Registers bytes by the session register's Offset and
        /// Length, then decoded by its type name. Any exception is shown in a message box and the
        /// workbook is discarded.
        /// </summary>
        private async Task GenerateReport(ObservableCollection<RegisterModel> _selectedRegisters, DiagnosticSessionPlayBackModel _session)
        {
            await Task.Run(() =>
            {
                try
                {
                    // A null or empty sensor list turns off the sensor sheet and the sensor table
                    // on the info sheet.
                    var havePet = _session.Sensors != null && _session.Sensors.Count() > 0;
                    var workbook = new ClosedXML.Excel.XLWorkbook();
                    // Sheets are added in this order, which becomes their tab order in the saved
                    // file.
                    var sheetDeviceInfo = workbook.Worksheets.Add("Информация");
                    var sheetDevReg = workbook.Worksheets.Add("Список регистров");
                    var sheetData = workbook.Worksheets.Add("Регистры");
                    ClosedXML.Excel.IXLWorksheet sheetSensors = null;
                    if (havePet)
                    {
                        sheetSensors = workbook.Worksheets.Add("Сенсоры");
                    }
                    //Device Info
                    sheetDeviceInfo.Cell(1, 1).Value = "Тип";
                    // Device type and model come from the live connected device, while firmware
                    // and serial number come from the session.
                    sheetDeviceInfo.Cell(1, 2).Value = _modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Name;
                    sheetDeviceInfo.Cell(2, 1).Value = "Модель";
                    sheetDeviceInfo.Cell(2, 2).Value = _modbusService.ConnectedDevice.Device.DeviceType.Description + " " + _modbusService.ConnectedDevice.Device.DeviceType.Code;
                    sheetDeviceInfo.Cell(3, 1).Value = "ID прошивки";
                    sheetDeviceInfo.Cell(3, 2).Value = _session.FirmWareId;
                    sheetDeviceInfo.Cell(4, 1).Value = "Версия прошивки";
                    sheetDeviceInfo.Cell(4, 2).Value = _session.FirmWareVersion;
                    sheetDeviceInfo.Cell(5, 1).Value = "Серийный номер";
                    sheetDeviceInfo.Cell(5, 2).Value = _session.SerialNumber.ToString();
                    sheetDeviceInfo.Column(1).Width = 19;
                    sheetDeviceInfo.Column(2).Width = 35;
                    sheetDeviceInfo.Columns(3,4).Width = 2;
                    sheetDeviceInfo.Range(1, 1, 5, 2).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    sheetDeviceInfo.Range(1, 1, 5, 2).Style.Border.InsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    if (havePet)
                    {
                        sheetDeviceInfo.Cell(1, 5).Value = "ID сенсора";
                        sheetDeviceInfo.Cell(1, 6).Value = "Номер пары";
                        sheetDeviceInfo.Cell(1, 7).Value = "Сдвиг";
                        sheetDeviceInfo.Cell(1, 8).Value = "Длина";
                    }
                    sheetDeviceInfo.Columns(5, 8).Width = 12;
                    sheetDeviceInfo.Column(2).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                    //Sensors
                    int headerColumn = 1;
                    // row is the next free row. It starts at 2 because row 1 holds headers, and
                    // it is reused as the row cursor for each sheet in turn.
                    int row = 2;
                    if (havePet)
                    {
                        // Each sensor takes one row of the info-sheet table, from row 2 down, in
                        // session order.
                        foreach (var sensor in _session.Sensors)
                        {
                            sheetDeviceInfo.Cell(row, 5).Value = sensor.SensorId;
                            sheetDeviceInfo.Cell(row, 6).Value = sensor.NumberPath;
                            sheetDeviceInfo.Cell(row, 7).Value = sensor.Offset;
                            sheetDeviceInfo.Cell(row, 8).Value = sensor.Length;
                            row += 1;
                        }
                        sheetDeviceInfo.Range(1, 5, 5, 8).Style.Border.OutsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                        sheetDeviceInfo.Range(1, 5, 5, 8).Style.Border.InsideBorder = ClosedXML.Excel.XLBorderStyleValues.Thin;
                    }

                    // Both cursors are reset for the register list: row for its list rows, and
                    // headerColumn for the data sheet's header cells.
                    headerColumn = 2;
                    row = 2;
                    sheetDevReg.Cell(1, 1).Value = "Адрес";
                    sheetDevReg.Cell(1, 2).Value = "Имя";
                    sheetDevReg.Cell(1, 3).Value = "Только для чтения?";
                    sheetDevReg.Cell(1, 4).Value = "Тип";
                    sheetDevReg.Row(1).SetAutoFilter();
                    sheetData.Cell(1, 1).Value = "Время";
                    foreach (var item in _selectedRegisters)
                    {
                        // Each selected register gets one list row, in selection order, starting
                        // at row 2.
                        sheetDevReg.Cell(row, 1).Value = item.Address.ToString();
                        sheetDevReg.Cell(row, 2).Value = item.Name;
                        sheetDevReg.Cell(row, 3).Value = item.IsReadOnly ? "Да" : "Нет";
                        sheetDevReg.Cell(row, 4).Value = item.RegisterSystemType.FullName;
                        row += 1;
                        // Row 1 of the data sheet gets one header per selected register, starting
                        // at column 2 (headerColumn starts at 2), so it matches the col counter used when
                        // filling values.
                        sheetData.Cell(1, headerColumn).Value = item.Address.ToString() + "\n" + item.Name;
                        sheetData.Row(1).SetAutoFilter();
                        sheetData.Row(1).Style.Alignment.WrapText = true;
                        sheetData.Row(1).AdjustToContents();
                        headerColumn++;

                    }
                    //Sheet1
                    sheetDevReg.Column(1).Width = 8;
                    sheetDevReg.Column(2).Width = 64;
                    sheetDevReg.Column(3).Width = 20;
                    sheetDevReg.Column(4).Width = 14;
                    // Progress note shown from the worker thread before any frame is processed.
                    NotificationService.ShowSuccess("Заполнен лист с информацией и регистрами", true);
                    //Sensors
                    headerColumn = 3;
                    row = 2;
                    if (havePet)
                    {
                        sheetSensors.Cell(1, 1).Value = "Время";
                        sheetSensors.Cell(1, 2).Value = "Сенсор";
                        // headerColumn is 3 here, so the trailing headers go in columns DATA_LENGTH+3
                        // through DATA_LENGTH+8. These are the same columns the per-row extra
                        // fields are written to when sensorColumn is 2.
                        sheetSensors.Cell(1, DATA_LENGTH + headerColumn).Value = "Error";
                        sheetSensors.Cell(1, DATA_LENGTH + headerColumn + 1).Value = "Time1";
                        sheetSensors.Cell(1, DATA_LENGTH + headerColumn + 2).Value = "Time2";
                        sheetSensors.Cell(1, DATA_LENGTH + headerColumn + 3).Value = "AGC";
                        sheetSensors.Cell(1, DATA_LENGTH + headerColumn + 4).Value = "SNR";
                        sheetSensors.Cell(1, DATA_LENGTH + headerColumn + 5).Value = "ID";
                    }
                    // Each frame writes one data-sheet row and, when sensors exist, sensorCount
                    // rows of the sensor sheet.
                    foreach (var item in _session.Frames)
                    {
                        if (havePet)
                        {
                            int sensorCount = _session.Sensors.Count();
                            // Column 2 holds the sensor label, so data byte j goes to column j+3
                            // and the extra fields start at DATA_LENGTH+3, matching the headers
                            // written above.
                            int sensorColumn = 2;
                            for (var i = 0; i < sensorCount; i++)
                            {
                                // Sensor rows are grouped by frame: each frame takes as many rows
                                // as there are sensors. With 3 sensors, frame index 1 (row 3) and
                                // sensor 2 give row (3-2)*3+2+2 = 7, so the frame with index 0
                                // takes rows 2 to 4.
                                int rowId = (row - 2) * sensorCount + i + 2;
                                sheetSensors.Cell(rowId, 1).Value = item.Created.ToString("yyyy.MM.dd HH:mm:ss.FFF");
                                sheetSensors.Cell(rowId, 1).Style.NumberFormat.Format = "yyyy.MM.dd HH:mm:ss.000";
                                sheetSensors.Cell(rowId, sensorColumn).Value = "Сенсор " + _session.Sensors[i].SensorId;
                                for (var j = 0; j < DATA_LENGTH; j++)
                                {
                                    // Byte-index headers 1 to DATA_LENGTH are written only while
                                    // filling the first sensor row, which is rowId 2.
                                    if (rowId == 2)
                                    {
                                        sheetSensors.Cell(1, j + sensorColumn + 1).Value = j + 1;
                                    }
                                    // Sensor i's bytes start at its Offset in the frame's Sensors
                                    // array. For example, with DATA_LENGTH 226, byte 0 lands in
                                    // column 3 and byte 225 in column 228.
                                    sheetSensors.Cell(rowId, j + sensorColumn + 1).Value = item.Sensors[_session.Sensors[i].Offset + j].ToString();
                                }
                                // The extra fields follow the data bytes. They are a two-byte
                                // value at +0 shown as four hex digits, doubles at +2 and +10,
                                // single bytes at +18 and +19, and a four-byte unsigned value at
                                // +20, so each sensor reads 24 bytes past its data.
                                var additionOffset = _session.Sensors[i].Offset + DATA_LENGTH;
                                sheetSensors.Cell(rowId, DATA_LENGTH + sensorColumn + 1).Value = "0x" + BitConverter.ToUInt16(item.Sensors, additionOffset).ToString("X4");
                                sheetSensors.Cell(rowId, DATA_LENGTH + sensorColumn + 2).Value = BitConverter.ToDouble(item.Sensors, additionOffset + 2);
                                sheetSensors.Cell(rowId, DATA_LENGTH + sensorColumn + 3).Value = BitConverter.ToDouble(item.Sensors, additionOffset + 10);
                                sheetSensors.Cell(rowId, DATA_LENGTH + sensorColumn + 4).Value = item.Sensors[additionOffset + 18];
                                sheetSensors.Cell(rowId, DATA_LENGTH + sensorColumn + 5).Value = item.Sensors[additionOffset + 19];
                                sheetSensors.Cell(rowId, DATA_LENGTH + sensorColumn + 6).Value = BitConverter.ToUInt32(item.Sensors, additionOffset + 20);
                            }
                            // Columns 230 and 231 are DATA_LENGTH+4 and +5, the two double
                            // columns. These sheet-wide settings are reapplied for every frame.
                            sheetSensors.Column(230).Style.NumberFormat.Format = "0.0000";
                            sheetSensors.Column(231).Style.NumberFormat.Format = "0.0000";
                            sheetSensors.Row(1).SetAutoFilter();
                            sheetSensors.Column(1).Width = 22;
                            sheetSensors.Column(2).Width = 10;
                            sheetSensors.Columns(3,DATA_LENGTH + 2).Width = 4;
                            sheetSensors.Columns(DATA_LENGTH + 3, DATA_LENGTH + 8).Width = 12;
                            sheetSensors.Row(1).Style.Alignment.Horizontal = ClosedXML.Excel.XLAlignmentHorizontalValues.Left;
                        }
                        // The timestamp is written as formatted text; FFF drops trailing zeros, so
                        // 12:00:05.120 is written as 12:00:05.12.
                        sheetData.Cell(row, 1).Value = item.Created.ToString("yyyy.MM.dd HH:mm:ss.FFF");
                        sheetData.Cell(row, 1).Style.NumberFormat.Format = "yyyy.MM.dd HH:mm:ss.000";
                        int col = 2;
                        foreach (var selected in _selectedRegisters)
                        {
                            // Every selected register gets a column, in the order of the selection,
                            // matching the headers. A register missing from the session leaves its
                            // cell empty.
                            var sessionRegister = _session.Registers.FirstOrDefault(e => e.Address == selected.Address);
                            if (sessionRegister != null)
                            {
                                // The buffer is sized to the session register's Length. If the
                                // copy fails, the error is shown and decoding still runs on
                                // whatever the buffer holds.
                                var data = new byte[sessionRegister.Length];
                                try
                                {
                                    Array.Copy(item.Registers, sessionRegister.Offset, data, 0, sessionRegister.Length);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                }
                                // Decoding is chosen by the type name of the session register, and
                                // BitConverter uses the machine's byte order. Example: bytes 0x34
                                // 0x12 as UInt16 give 0x1234 = 4660 on a little-endian machine. An
                                // unknown name leaves the cell empty and raises an error
                                // notification for each such cell.
                                switch (sessionRegister.SystemType.Name)
                                {
                                    case "Single":
                                        float singleValue = BitConverter.ToSingle(data, 0);
                                        if (HasValue(singleValue))
                                        {
                                            sheetData.Cell(row, col).Value = singleValue;
                                        }
                                        else
                                        {
                                            sheetData.Cell(row, col).Value = " ";
                                        }

                                        sheetData.Cell(row, col).Style.NumberFormat.Format = "0.0000";

                                        break;
                                    case "UInt16":
                                        sheetData.Cell(row, col).Value = BitConverter.ToUInt16(data, 0);
                                        // NumberFormatId 1 is Excel's built-in whole-number format
                                        // "0".
                                        sheetData.Cell(row, col).Style.NumberFormat.NumberFormatId = 1;
                                        break;
                                    case "Int16":
                                        sheetData.Cell(row, col).Value = BitConverter.ToInt16(data, 0);
                                        sheetData.Cell(row, col).Style.NumberFormat.NumberFormatId = 1;
                                        break;
                                    case "Int32":
                                        sheetData.Cell(row, col).Value = BitConverter.ToInt32(data, 0);
                                        sheetData.Cell(row, col).Style.NumberFormat.NumberFormatId = 1;
                                        break;
                                    case "UInt32":
                                        sheetData.Cell(row, col).Value = BitConverter.ToUInt32(data, 0);
                                        sheetData.Cell(row, col).Style.NumberFormat.NumberFormatId = 1;
                                        break;
                                    case "Int64":
                                        sheetData.Cell(row, col).Value = BitConverter.ToInt64(data, 0);
                                        sheetData.Cell(row, col).Style.NumberFormat.NumberFormatId = 1;
                                        break;
                                    case "UInt64":
                                        sheetData.Cell(row, col).Value = BitConverter.ToUInt64(data, 0);
                                        sheetData.Cell(row, col).Style.NumberFormat.NumberFormatId = 1;
                                        break;
                                    case "Double":
                                        double doubleValue = BitConverter.ToDouble(data, 0);
                                        if (HasValue(doubleValue))
                                        {
                                            sheetData.Cell(row, col).Value = doubleValue;
                                        }
                                        else
                                        {
                                            sheetData.Cell(row, col).Value = " ";
                                        }

                                        sheetData.Cell(row, col).Style.NumberFormat.Format = "0.0000";
                                        break;
                                    case "String":
                                        // Decodes all Length bytes as UTF-8, so any trailing zero
                                        // bytes become part of the text.
                                        sheetData.Cell(row, col).Value = System.Text.Encoding.UTF8.GetString(data);
                                        break;
                                    default:
                                        NotificationService.ShowError("Нераспознанный тип регистра", true);
                                        break;
                                }
                            }
                            col++;

                        }
                        row += 1;

                    }
                    sheetData.Column(1).Width = 25;
                    // Every used column after the timestamp, one per selected register, gets the
                    // same width.
                    sheetData.Columns(2, sheetData.ColumnCount()).Width = 16;
                    // The save dialog is created and shown on the UI thread through the
                    // dispatcher.
                    var saveFileDia = Application.Current.Dispatcher.Invoke(() => new Microsoft.Win32.SaveFileDialog() { Filter = "excel files|*.xlsx" });
                    // ShowDialog returns a nullable bool; only true saves, so cancelling or
                    // closing the dialog discards the workbook.
                    var result = Application.Current.Dispatcher.Invoke(() => saveFileDia.ShowDialog());
                    if (result.HasValue && result.Value)
                    {
                        workbook.SaveAs(saveFileDia.FileName);
                        NotificationService.ShowSuccess("Успешно сохранено", true);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            });
        }

        /// <summary>
        /// Hides every grid row, then shows the rows whose address appears in IncludedRegisters.
        /// Matching is by address because the included list holds separate RegisterModel instances
        /// from GetRegisters. Example: included {10, 20} with grid rows 10, 15 and 20 leaves 10 and
        /// 20 visible.
        /// </summary>
        private async void FilterRegistersExecute(bool reset)
        {
            IsBusy = true;
            await Task.Run(() =>
            {
                // Сначала установите все регистры как невидимые
                foreach (var item in DataGridItemsSource)
                {
                    item.Visibility = Visibility.Collapsed;
                }
                // Затем сделайте отфильтрованные регистры видимыми
                foreach (var filterReg in IncludedRegisters)
                {
                    if(!reset)
                    if (DataGridItemsSource.Select(e => e.Address).Contains(filterReg.Address))
                    {
                        DataGridItemsSource.Single(e => e.Address == filterReg.Address).Visibility = Visibility.Visible;
                    }
                }
            });
            // Runs after the worker pass, so the filter sees the final Visibility values.
            DataGridView.Refresh();
            IsBusy = false;
        }

        /// <summary>
        /// Each set raises IsValid and IsValidChanged, so listeners re-read validity after loading
        /// or after a dialog selection.
        /// </summary>
        public ObservableCollection<RegisterModel> IncludedRegisters
        {
            get { return _IncludedRegisters; }
            set { SetProperty(ref _IncludedRegisters, value);
                ChangeStateIsValid();
            }
        }

        public ObservableCollection<RegisterModel> AllRegisters
        {
            get { return _AllRegisters; }
            set 
            { 
                SetProperty(ref _AllRegisters, value);
                ChangeStateIsValid();
            }
        }

        /// <summary>
        /// Notifies bindings through PropertyChanged and code subscribers through IsValidChanged.
        /// </summary>
        private void ChangeStateIsValid()
        {
            RaisePropertyChanged("IsValid");
            IsValidChanged?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Returns false while IncludedRegisters is null or empty, whatever _IsValid holds;
        /// otherwise returns the stored flag. The setter raises IsValidChanged in addition to
        /// PropertyChanged.
        /// </summary>
        public bool IsValid
        {
            get
            {
                var a = false;
                if (IncludedRegisters == null || IncludedRegisters.Count==0)
                {
                    return _IsValid && a;
                }
                return _IsValid;
            }
            set
            {
                SetProperty(ref _IsValid, value);
                IsValidChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Changing the selection first cancels an unfinished edit on the old register, so its
        /// uncommitted value is not kept. IsReadOnly and both command states are then re-raised,
        /// because each depends on the selection. The null-conditional calls cover the time after
        /// Disconnected has nulled the commands.
        /// </summary>
        public RegisterModel SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                if (_SelectedItem != null && _SelectedItem.IsEdit)
                {
                    _SelectedItem.CancelEdit();
                }

                SetProperty(ref _SelectedItem, value);
                RaisePropertyChanged("IsReadOnly");
                ReadValueCommand?.RaiseCanExecuteChanged();
                WriteValueCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Toggled off and on by ClearSearchTextExecute so that its binding sees a change.
        /// </summary>
        public bool IsCanScroll
        {
            get { return _isCanScroll; }
            set { SetProperty(ref _isCanScroll, value); }
        }

        /// <summary>
        /// Loads on a worker thread in a fixed order: tree, flattened grid list, initial value
        /// read, filtered view, then the included and full lists with every item marked selected.
        /// The read must follow the grid list because it writes into those rows, and the view must
        /// exist before any filter refresh. Errors go to the console, and IsBusy is cleared either
        /// way.
        /// </summary>
        private async void GetItemSource()
        {
            IsBusy = true;
            try
            {
                await Task.Run(async () =>
                {
                    TreeViewItemsSource = GetTreeViewItemSource();
                    DataGridItemsSource = GetDataGridItemSource(TreeViewItemsSource);

                    await ReadRegistersAsync();

                    // The default view is shared for this collection. Its filter keeps only
                    // Visible rows, which is why search and filtering work by setting Visibility.
                    DataGridView = CollectionViewSource.GetDefaultView(DataGridItemsSource);
                    DataGridView.Filter = s => ((RegisterModel)s).Visibility == Visibility.Visible;
                    IncludedRegisters = new ObservableCollection<RegisterModel>(await GetRegisters());
                    AllRegisters = new ObservableCollection<RegisterModel>(await GetRegisters());

                    foreach (var item in IncludedRegisters)
                    {
                        item.IsSelected = true;
                    }
                    foreach (var item in AllRegisters)
                    {
                        item.IsSelected = true;
                    }
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка DeviceRegisterViewModel " + ex.Message);
            }
            IsBusy = false;
        }

        

        /// <summary>
        /// Builds the tree from the device's group hierarchy for the first measuring point's
        /// NumberPath, with system registers excluded by the filter. First throws if the device has
        /// no measuring points.
        /// </summary>
        private ObservableCollection<GroupModel> GetTreeViewItemSource()
        {
            var accountId = ModbusService.AuthService.CurrentUser.Identity.User.Id;
            var numberPath = ModbusService.DeviceProperties.MeasuringPoints.First().NumberPath;
            var entities = SqliteAccessService.Groups.GetHierarchy(ModbusService.ConnectedDevice.Device.Id, new RegisterFilter() { IsSystem = false, NumberPath = numberPath });
            return new ObservableCollection<GroupModel>(entities.Select(e => new GroupModel(e)));
        }

        /// <summary>
        /// Flattens the tree into one list sorted by address; top-level groups with null Items
        /// contribute nothing.
        /// </summary>
        private ObservableCollection<RegisterModel> GetDataGridItemSource(ObservableCollection<GroupModel> items)
        {
            var list = new List<RegisterModel>();
            foreach (var item in items)
            {
                if (item.Items != null)
                {
                    list.AddRange(Recursion(item.Items));
                }
            }

            return new ObservableCollection<RegisterModel>(list.OrderBy(e => e.Address));
        }

        /// <summary>
        /// The lookup yields SelectedItem's index in the grid source when at least one row is
        /// visible; otherwise it looks up null. After the search is cleared, selection moves to the
        /// next row when that index is 0, or else to the previous row. Example: a selection at
        /// index 5 becomes row 4.
        /// </summary>
        private void ClearSearchTextExecute()
        {
            int oldItemIndex = DataGridItemsSource.IndexOf(DataGridItemsSource
                                                .Where(x => x.Visibility == Visibility.Visible)
                                               .Select(x => SelectedItem)
                                               .FirstOrDefault());

            SearchText = null;

            if (oldItemIndex == -1)
                return;

            // Setting false then true, plus an explicit notification, makes the view see a change
            // even if the flag was already true.
            IsCanScroll = false;
            IsCanScroll = true;
            RaisePropertyChanged("IsCanScroll");

            SelectedItem = oldItemIndex == 0 ? DataGridItemsSource[oldItemIndex + 1] : DataGridItemsSource[oldItemIndex - 1];


        }

        /// <summary>
        /// When the view is not yet loaded, this starts the asynchronous data load without awaiting
        /// it and creates the views. On every load, auto-update is restored if it was on at the
        /// last unload.
        /// </summary>
        public override void OnLoad(Prism.Regions.NavigationContext navigationContext)
        {
            if (!IsLoaded)
            {
                GetItemSource();

                Views = GetViews();
                SelectedView = Views.FirstOrDefault();
            }

            if (_isAutoUpdateState)
            {
                IsAutoUpdate = _isAutoUpdateState;
            }
        }

        /// <summary>
        /// Saves the auto-update state before switching it off, because switching off cancels the
        /// polling loop; OnLoad turns it back on from this saved value.
        /// </summary>
        public override void OnUnLoad(Prism.Regions.NavigationContext navigationContext)
        {
            _isAutoUpdateState = IsAutoUpdate;
            if (IsAutoUpdate)
            {
                IsAutoUpdate = false;
            }
        }
    }
}
