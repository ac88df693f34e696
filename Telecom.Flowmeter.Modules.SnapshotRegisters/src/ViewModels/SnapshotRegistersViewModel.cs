/*
 * Shows the connected Modbus device's registers next to a saved snapshot, so values can be
 * compared, saved to a .sht file or an Excel file, and written back to the device. InitDeviceIdent
 * builds the filtered, address-ordered register list `_modbusDeviceRegisters`. InitDataGrid turns
 * that list into one RegisterReference row per register and then calls RefreshRegisters to read
 * live values. Opening or saving a snapshot runs UpdateReferencies, which pairs snapshot registers
 * with rows by name and appends rows for snapshot registers with no device match. The write
 * commands look up the RegisterModel by address in `_modbusDeviceRegisters`, so InitDeviceIdent
 * must always run before InitDataGrid or any write.
 */
using Microsoft.Win32;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Common;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Enums;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Models;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Service;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Unity;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters.ViewModels
{
    internal class SnapshotRegistersViewModel : UnloadableViewModel
    {
        #region Private Fields

        /// <summary>
        /// Starts true, so read-only (non-system) registers are listed by default; changing the
        /// property rebuilds the whole grid.
        /// </summary>
        private bool _includeReadOnlyRegisters = true;
        private ISnapshotStorageService _fileService;
        private DelegateCommand _openFileCommand;
        private DelegateCommand _saveFileCommand;
        private DelegateCommand _writeValuesCommand;
        private DelegateCommand _ReadValueCommand;
        private DelegateCommand _WriteValueCommand;
        private DelegateCommand _refreshRegistersCommand;
        private DelegateCommand _selectAllCommand;
        private DelegateCommand _saveToExcel;
        private string _SnapshotPath;
        private DeviceIdentModel _DeviceIdent;
        private DeviceIdentModel _SnapshotIdent;
        /// <summary>
        /// Each row pairs a live DeviceRegister with a snapshot StorageRegister; DeviceRegister is
        /// null for snapshot-only rows, and StorageRegister is null until a snapshot is paired with
        /// the row.
        /// </summary>
        private ObservableCollectionEx<RegisterReference> _RegisterReferences;
        /// <summary>
        /// Filled by InitDeviceIdent; the read and write methods find the RegisterModel to pass to
        /// ModbusService here by matching the row's address.
        /// </summary>
        private List<RegisterModel> _modbusDeviceRegisters;
        private RegisterReference _SelectedItem;

        #endregion

        #region Command Properties

        public DelegateCommand OpenFileCommand => _openFileCommand;

        public DelegateCommand SaveFileCommand => _saveFileCommand;

        public DelegateCommand WriteValuesCommand => _writeValuesCommand;

        public DelegateCommand RefreshRegistersCommand => _refreshRegistersCommand;

        public DelegateCommand WriteValueCommand => _WriteValueCommand;

        public DelegateCommand ReadValueCommand => _ReadValueCommand;

        public DelegateCommand SelectAllCommand => _selectAllCommand;

        public DelegateCommand SaveToExcelCommand => _saveToExcel;

        #endregion

        #region Properties

        public string SnapshotPath
        {
            get => _SnapshotPath;
            set => SetProperty(ref _SnapshotPath, value);
        }

        public DeviceIdentModel DeviceIdent
        {
            get => _DeviceIdent;
            set => SetProperty(ref _DeviceIdent, value);
        }

        public DeviceIdentModel SnapshotIdent
        {
            get => _SnapshotIdent;
            set => SetProperty(ref _SnapshotIdent, value);
        }

        public ObservableCollectionEx<RegisterReference> RegisterReferences
        {
            get => _RegisterReferences;
            set => SetProperty(ref _RegisterReferences, value);
        }

        public RegisterReference SelectedItem
        {
            get { return _SelectedItem; }
            // The single-register read and write commands decide CanExecute from the selected row,
            // so they are re-evaluated on every selection change.
            set
            {
                SetProperty(ref _SelectedItem, value);
                _ReadValueCommand.RaiseCanExecuteChanged();
                _WriteValueCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Tri-state for the header checkbox, counting only rows with CanBeSelected. For example,
        /// with 3 selectable rows: 0 selected gives false, 3 gives true, and 1 gives null. With no
        /// selectable rows the count is 0, so the result is false.
        /// </summary>
        public bool? IsAllSelected
        {
            get
            {
                var selectables = RegisterReferences.Where(e => e.CanBeSelected).ToList();
                var selectedCount = selectables.Count(e => e.IsSelected);

                if (selectedCount == 0) return false;
                if (selectedCount == selectables.Count) return true;

                return null;
            }
            set
            {
                // A null value changes no rows, but the change notification below is still raised.
                if (value != null)
                {
                    foreach (var reference in RegisterReferences)
                        if (reference.CanBeSelected)
                            reference.IsSelected = (bool)value;
                }

                RaisePropertyChanged();
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// None or some selected (false or null) becomes true, which selects every selectable row;
        /// all selected becomes false, which clears them.
        /// </summary>
        public void SelectAllExecute()
        {
            IsAllSelected = !(IsAllSelected == true);
        }

        /// <summary>
        /// Handed to every row as its SelectionCallback so that the count and the header checkbox
        /// re-read the rows.
        /// </summary>
        private void SelectionCallbackExecute()
        {
            RaisePropertyChanged(nameof(SelectedCount));
            RaisePropertyChanged(nameof(IsAllSelected));
        }

        public bool IncludeReadOnlyRegisters
        {
            get => _includeReadOnlyRegisters;
            // The rebuild runs on every set, even when the value does not change. It drops any
            // loaded snapshot pairing, and InitDeviceIdent reapplies the register filter using the
            // new value.
            set
            {
                SetProperty(ref _includeReadOnlyRegisters, value);

                ClearStorageData();
                RegisterReferences.Clear();

                InitDeviceIdent();
                InitDataGrid();
            }
        }

        /// <summary>
        /// Counts every selected row, including rows that are not CanBeSelected, unlike
        /// IsAllSelected.
        /// </summary>
        public int SelectedCount => RegisterReferences.Count(e => e.IsSelected);

        #endregion

        #region Constructor

        /// <summary>
        /// Reads ModbusService.ConnectedDevice straight away through InitDeviceIdent, so a
        /// connected device is needed when the view model is created. The per-register commands
        /// also need a selected row whose register is readable or writable.
        /// </summary>
        public SnapshotRegistersViewModel(IUnityContainer container) : base(container, Properties.Resources.TitleModule)
        {
            _openFileCommand = new DelegateCommand(OpenFileExecute);
            _saveFileCommand = new DelegateCommand(SaveFileExecute);
            _ReadValueCommand = new DelegateCommand(ReadValueExecute, () =>
                ModbusService.IsConnected && SelectedItem != null && SelectedItem.RegisterCanBeRead);
            _WriteValueCommand = new DelegateCommand(WriteValueExecute, () =>
                ModbusService.IsConnected && SelectedItem != null && SelectedItem.RegisterCanBeWrite);
            _writeValuesCommand = new DelegateCommand(WriteValuesExecute, () =>
                ModbusService.IsConnected);
            _selectAllCommand = new DelegateCommand(SelectAllExecute);
            _refreshRegistersCommand = new DelegateCommand(RefreshRegistersExecute);

            _saveToExcel = new DelegateCommand(SaveToExcelExecute);

            // Snapshot files are loaded and saved through this JSON-backed service; the Excel
            // export uses its own service.
            _fileService = new SnapshotJsonService(Logger);

            InitDeviceIdent();
            InitDataGrid();
        }

        /// <summary>
        /// Needs a connected device with at least one measuring point, because First throws on an
        /// empty list.
        /// </summary>
        private void InitDeviceIdent()
        {
            DeviceIdent = new DeviceIdentModel
            {
                DeviceType = ModbusService.ConnectedDevice.Device.DeviceType.Name,
                Firmware = ModbusService.ConnectedDevice.Device.FirmWare.Version,
                SerialNumber = ModbusService.ConnectedDevice.Device.DisplaySerialNumber,
            };

            // Path registers are kept only up to this path number.
            var numberPath = ModbusService.DeviceProperties.MeasuringPoints.First().NumberPath;

            // With IncludeReadOnlyRegisters set, system registers are left out; otherwise
            // read-only registers are left out as well. Measuring point registers ("Mp...") are
            // all kept; path registers ("Row3") only up to numberPath.
            _modbusDeviceRegisters = ModbusService.ConnectedDevice.Registers
                .Where(e => IncludeReadOnlyRegisters ? !e.IsSystem : !e.IsReadOnly && !e.IsSystem)
                .Where(e => e.RegisterCodePrefix == null ||
                    e.RegisterCodePrefix.StartsWith("Mp") ||
                    int.Parse(e.RegisterCodePrefix.Substring(3)) <= numberPath)
                .OrderBy(e => e.Address)
                .ToList();
        }

        /// <summary>
        /// async void, so callers do not wait for it; IsBusy marks the work in progress. Any
        /// exception while building the rows or refreshing leaves an empty grid.
        /// </summary>
        private async void InitDataGrid()
        {
            IsBusy = true;
            // A new collection instance is assigned instead of clearing the old one, so the
            // binding picks it up through SetProperty.
            RegisterReferences = new ObservableCollectionEx<RegisterReference>();

            try
            {
                await Task.Run(() =>
                {
                    // Rows are added on a worker thread inside DelayNotifications; the collection
                    // reports the change when the block is disposed.
                    using (var iDelayed = RegisterReferences.DelayNotifications())
                    {
                        foreach (var modbusDeviceRegister in _modbusDeviceRegisters)
                            iDelayed.Add(new RegisterReference
                            {
                                DeviceRegister = new DeviceRegisterModel(modbusDeviceRegister),
                                StorageRegister = null,
                                SelectionCallback = SelectionCallbackExecute
                            });
                    }
                });

                // Fills live values into the rows that were just built; RefreshRegisters catches
                // its own errors and shows a notification.
                await RefreshRegisters();
            }
            catch (Exception)
            {
                RegisterReferences.Clear();
            }

            IsBusy = false;
        }

        #endregion

        #region Override

        /// <summary>
        /// Re-evaluates every connection-dependent command. On connect, the device identity and
        /// grid are rebuilt from scratch. On disconnect, both identities and all rows are cleared,
        /// while SnapshotPath keeps its value.
        /// </summary>
        protected override void ModbusServiceConnectionChanged(ConnectDeviceEventArg e)
        {
            _ReadValueCommand.RaiseCanExecuteChanged();
            _WriteValueCommand.RaiseCanExecuteChanged();
            _writeValuesCommand.RaiseCanExecuteChanged();

            if (ModbusService.IsConnected)
            {
                InitDeviceIdent();
                InitDataGrid();
            }
            else
            {
                DeviceIdent = null;
                SnapshotIdent = null;

                // The clear goes through the dispatcher so the bound collection changes on the UI
                // thread.
                DispatcherExtension.Dispatcher.Invoke(() =>
                {
                    RegisterReferences.Clear();
                });
            }

            base.ModbusServiceConnectionChanged(e);
        }

        #endregion

        #region Private Method

        /// <summary>
        /// The load service returns a pair: a success flag and the snapshot. A false flag returns
        /// inside the try, and because isSuccess is still false the finally block then shows the
        /// failure message. An exception is logged and also removes any snapshot pairing already
        /// shown.
        /// </summary>
        private async void OpenFileExecute()
        {
            OpenFileDialog dlg = new OpenFileDialog
            {
                Filter = $"{Properties.Resources.FileTypeSnapshot} (*.sht)|*.sht"
            };

            var result = dlg.ShowDialog();

            // ShowDialog returns bool?, so any result other than true (cancel or null) stops here.
            if (result == false || result != true) return;

            IsBusy = true;

            bool isSuccess = false;

            try
            {
                var loadResult = await _fileService.LoadSnapshot(dlg.FileName);

                if (loadResult.Item1 == false) return;

                var storage = loadResult.Item2;

                // The grid is re-paired before the path and identity are set, so those only change
                // once the pairing has succeeded.
                UpdateReferencies(storage);
                SnapshotPath = dlg.FileName;
                SnapshotIdent = storage?.DeviceIdent;

                isSuccess = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                ClearStorageData();
            }

            finally
            {
                IsBusy = false;

                if (isSuccess == true)
                {
                    MessageBox.Show(Properties.Resources.MessageOpenedSuccessfully, Properties.Resources.Save,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.MessageOpenFailed, Properties.Resources.Error,
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// The default file name is built from "SS_", the device type, the serial number and the
        /// current time, formatted as dd.MM.yyyy_HHmmss.
        /// </summary>
        private async void SaveFileExecute()
        {
            SaveFileDialog dlg = new SaveFileDialog
            {
                Filter = $"{Properties.Resources.FileTypeSnapshot} (*.sht)|*.sht",
                FileName = string.Format("SS_{0}_{1}_{2:dd.MM.yyyy_HHmmss}",
                    DeviceIdent.DeviceType, DeviceIdent.SerialNumber, DateTimeOffset.Now)
            };

            var result = dlg.ShowDialog();

            if (result == false || result != true) return;

            IsBusy = true;

            try
            {
                // The snapshot is taken from the live device values, not from a loaded snapshot.
                // After saving, the grid is paired with that same snapshot, so every device row
                // matches and any snapshot-only rows are removed.
                var snapshot = PrepareSnapshot();
                await _fileService.SaveSnapshot(dlg.FileName, snapshot);

                UpdateReferencies(snapshot);
                SnapshotPath = dlg.FileName;
                SnapshotIdent = snapshot?.DeviceIdent;

                NotificationService.ShowSuccess(Properties.Resources.MessageSavedSuccessfully, true);
            }
            catch (System.IO.IOException ioEx)
            {
                NotificationService.ShowError(ioEx, true);
            }
            catch (Exception ex)
            {
                NotificationService.ShowError(Properties.Resources.MessageSaveFailed, true);
                Logger.Error(ex);
                ClearStorageData();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Exports the current live values to an .xlsx file through SaveSnapshotToExcel, using the
        /// same default file name as the snapshot save. The grid and the snapshot pairing are not
        /// changed on either success or failure.
        /// </summary>
        private async void SaveToExcelExecute()
        {
            SaveFileDialog dlg = new SaveFileDialog
            {
                Filter = "Excel file (*.xlsx)|*.xlsx",
                FileName = string.Format("SS_{0}_{1}_{2:dd.MM.yyyy_HHmmss}",
                    DeviceIdent.DeviceType, DeviceIdent.SerialNumber, DateTimeOffset.Now)
            };

            var result = dlg.ShowDialog();

            if (result == false || result != true) return;

            IsBusy = true;

            try
            {
                var snapshot = PrepareSnapshot();
                SaveSnapshotToExcel saveService = new SaveSnapshotToExcel(Logger, NotificationService);
                await saveService.SaveSnapshot(snapshot, dlg.FileName);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                NotificationService.ShowError(Properties.Resources.MessageSaveFailed, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a snapshot from every row with a DeviceRegister; snapshot-only rows are skipped.
        /// Each register is converted by StorageRegisterFactory, and grid order is kept.
        /// </summary>
        private SnapshotModel PrepareSnapshot()
        {
            var result = new SnapshotModel
            {
                DeviceIdent = DeviceIdent
            };

            var storageRegisters = new List<StorageRegisterModel>();

            foreach (var reference in RegisterReferences.Where(e => e.DeviceRegister != null))
                storageRegisters.Add(StorageRegisterFactory.Create(reference.DeviceRegister));

            result.Registers = storageRegisters.ToArray();

            return result;
        }

        /// <summary>
        /// Runs in three steps. First it removes earlier snapshot-only rows. Then it pairs each
        /// device row with the first snapshot register of the same name, using a case-sensitive
        /// comparison, and clears its selection. Finally it appends a snapshot-only row for each
        /// snapshot register that no row claimed. Example: device rows A and B with a snapshot
        /// holding B and C gives A unpaired, B paired, and a new row C with DeviceRegister null. A
        /// null snapshot leaves every row unpaired.
        /// </summary>
        private void UpdateReferencies(SnapshotModel snapshot)
        {
            using (var iDelayed = RegisterReferences.DelayNotifications())
            {
                // ToList takes a copy first, so rows can be removed without changing the sequence
                // being enumerated.
                RegisterReferences.Where(e => e.DeviceRegister == null).ToList()
                    .ForEach(e => iDelayed.Remove(e));
            }

            foreach (var registerReference in RegisterReferences)
            {
                registerReference.StorageRegister = snapshot?.Registers
                    .FirstOrDefault(e => String.Equals(e.Name, registerReference.DeviceRegister.Name));
                registerReference.IsSelected = false;
            }

            var mathed = RegisterReferences.Select(e => e.StorageRegister);
            var notMathed = snapshot?.Registers.Except(mathed).ToList();

            using (var iDelayed = RegisterReferences.DelayNotifications())
            {
                // Returning inside the using block still disposes it, so the delayed notifications
                // are still flushed.
                if (notMathed == null) return;

                notMathed.ForEach(e => iDelayed.Add(new RegisterReference
                {
                    DeviceRegister = null,
                    StorageRegister = e,
                    SelectionCallback = SelectionCallbackExecute
                }));
            }
        }

        /// <summary>
        /// Reverses UpdateReferencies: snapshot-only rows are removed, device rows lose their
        /// paired snapshot register, and the path and snapshot identity are reset.
        /// </summary>
        private void ClearStorageData()
        {
            using (var references = RegisterReferences.DelayNotifications())
            {
                foreach (var reference in RegisterReferences)
                    if (reference.DeviceRegister == null) references.Remove(reference);
                    else reference.StorageRegister = null;
            }

            SnapshotPath = string.Empty;
            SnapshotIdent = null;
        }

        /// <summary>
        /// After the user confirms, writes the snapshot value of each selected, selectable row to
        /// the device. Device-type register P0013 needs a second confirmation. Communication
        /// registers are deselected and skipped after a notice, and the method ends if nothing else
        /// remains.
        /// </summary>
        private async void WriteValuesExecute()
        {
            var result = MessageBox.Show(Properties.Resources.MessageConfirmWriteAction,
                Properties.Resources.TitleConfirmWriteAction,
                MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

            if (result != MessageBoxResult.Yes)
                return;

            var references = RegisterReferences.Where(e => e.IsSelected && e.CanBeSelected).ToList();

            if (references.Any(e => e.DeviceRegister.RegisterCode?.Code == RegisterCodeEnum.P0013))
            {
                result = MessageBox.Show(Properties.Resources.MessageChangeValueDeviceTypeRegister,
                    Properties.Resources.Warning, MessageBoxButton.YesNoCancel, MessageBoxImage.Hand);
                if (result != MessageBoxResult.Yes) return;
            }

            if (references.Any(e => CommonDeviceHelper.IsCommunication(e.DeviceRegister.RegisterCode?.Code)))
            {
                MessageBox.Show(Properties.Resources.MessageChangeValueCommunicationRegister,
                    Properties.Resources.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);

                foreach (RegisterReference reference in references)
                {
                    if (CommonDeviceHelper.IsCommunication(reference.DeviceRegister?.RegisterCode?.Code))
                    {
                        reference.IsSelected = false;
                    }
                }

                references = references
                    .Where(e => !CommonDeviceHelper.IsCommunication(e.DeviceRegister?.RegisterCode?.Code))
                    .ToList();

                if (references.Count == 0)
                    return;
            }

            IsBusy = true;

            try
            {
                await Task.Run(async () =>
                {
                    try
                    {
                        // Each row is written in turn, and a failure on one row only marks that
                        // row and increments this counter. Example: 5 rows with 2 failures gives
                        // the partial message with 3 and 5.
                        var countWriteErrors = 0;
                        foreach (var reference in references)
                        {
                            try
                            {
                                reference.DisplayState = ValueStateEnum.InProcess;

                                // Writes need the RegisterModel from `_modbusDeviceRegisters`
                                // because the row's DeviceRegister is a separate
                                // DeviceRegisterModel wrapper.
                                var register = _modbusDeviceRegisters
                                    .FirstOrDefault(__ => __.Address == reference.DeviceRegister.Address);
                                var bytes = reference.StorageRegister.Value.Convert();

                                // Strings are padded with zero bytes to the register's full size
                                // of NumberOfPoint × 2 bytes. Example: NumberOfPoint 8 gives 16
                                // bytes, so a 10-byte value gets 6 zeros, and an 18-byte value
                                // throws and is counted as that row's error.
                                if (register.RegisterSystemType == typeof(string))
                                {
                                    var arrayDelta = register.NumberOfPoint * 2 - bytes.Length;
                                    if (arrayDelta < 0)
                                        throw new Exception(string.Format("Maximum string length exceeded for register {0}", register.Name));

                                    bytes = bytes.Concat(new byte[arrayDelta]).ToArray();
                                }

                                var mpWrite = await ModbusService.WriteRegisterAsync(register, bytes, true);

                                if (mpWrite.IsSuccess)
                                {
                                    // The row shows the value held by the RegisterModel after the
                                    // write, and a written row is deselected.
                                    reference.DeviceRegister.Value = register.Value;
                                    reference.DisplayState = ValueStateEnum.Writed;
                                    reference.IsSelected = false;
                                }
                                else
                                {
                                    reference.DisplayState = ValueStateEnum.Error;
                                    countWriteErrors++;
                                }
                            }
                            catch (Exception)
                            {
                                reference.DisplayState = ValueStateEnum.Error;
                                countWriteErrors++;
                            }
                        }

                        if (countWriteErrors == 0)
                        {
                            NotificationService.ShowSuccess(Properties.Resources.MessageRegistersWritedSuccessfully, true);
                        }
                        else
                        {
                            NotificationService.ShowWarning(
                                String.Format(Properties.Resources.MessageRegistersWritedPartially,
                                    references.Count - countWriteErrors, references.Count), true);
                        }
                    }
                    catch (Exception)
                    {
                        NotificationService.ShowError(Properties.Resources.MessageErrorOccurredDuringUpdate, true);
                    }
                });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reads the selected register from the device and stores the result as the row's live
        /// value. A failed read returns without changing anything or showing a message. If the new
        /// value matches the snapshot value, the row is deselected.
        /// </summary>
        private async void ReadValueExecute()
        {
            IsBusy = true;

            try
            {
                await Task.Run(async () =>
                {
                    // The selected row is captured once so that a later selection change does not
                    // affect this read.
                    var reference = SelectedItem;
                    var register = _modbusDeviceRegisters
                        .FirstOrDefault(e => e.Address == reference.DeviceRegister.Address);

                    var mpRead = await ModbusService.ReadHoldingRegisterAsync(register);
                    if (!mpRead.IsSuccess) return;

                    var oldValue = reference.DeviceRegister.Value;
                    reference.DeviceRegister.Value = mpRead.Result.Value;

                    if (reference.ValuesIsEqual)
                    {
                        reference.IsSelected = false;
                    }

                    var valuesIsEquals = oldValue.Compare(mpRead.Result.Value);
                });
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Writes the user-edited WriteableValue of the selected row, not the snapshot value. The
        /// P0013 confirmation appears only when the edited value is valid.
        /// </summary>
        private async void WriteValueExecute()
        {
            var reference = SelectedItem;

            if (reference.DeviceRegister.IsValid 
                && reference.DeviceRegister.RegisterCode?.Code == RegisterCodeEnum.P0013 
                && MessageBox.Show(
                    Properties.Resources.MessageChangeValueDeviceTypeRegister,
                    Properties.Resources.Warning, 
                    MessageBoxButton.YesNoCancel, 
                    MessageBoxImage.Warning) != MessageBoxResult.Yes)
            {
                return;
            }

            IsBusy = true;

            try
            {
                var register = _modbusDeviceRegisters
                    .FirstOrDefault(e => e.Address == reference.DeviceRegister.Address);

                // A row with no matching register returns here, and the finally block still clears
                // IsBusy.
                if (register == null)
                {
                    return;
                }

                var bytes = reference.DeviceRegister.WriteableValue.Convert();

                if (register.RegisterSystemType == typeof(string))
                {
                    // Strings get the same zero padding to NumberOfPoint × 2 bytes as in the bulk
                    // write.
                    var arrayDelta = register.NumberOfPoint * 2 - bytes.Length;
                    if (arrayDelta < 0)
                        throw new Exception(string.Format(
                            "Maximum string length exceeded for register {0}", register.Name));

                    bytes = bytes.Concat(new byte[arrayDelta]).ToArray();
                }

                await ModbusService.WriteRegisterAsync(register, bytes, true);
                reference.DeviceRegister.Value = register.Value;

                // Checks the write by comparing the register's value after the write with the
                // padded bytes that were sent; a mismatch throws and ends in the error
                // notification.
                if (!register.Value.Compare(bytes))
                {
                    throw new Exception(String.Format("Checking the result of writing to register {0} is failed: values are not equal", register.Name));
                }

                if (reference.ValuesIsEqual)
                {
                    reference.IsSelected = false;
                }

                NotificationService.ShowSuccess(
                    string.Format("Register [{0}: {1}] successfully changed",
                    reference.RegisterName, reference.DeviceRegister.Address), true);
            }
            catch (Exception)
            {
                NotificationService.ShowError(Properties.Resources.MessageErrorOccurredDuringUpdate, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Wraps the Task-returning refresh so it can be bound as a DelegateCommand action.
        /// </summary>
        private async void RefreshRegistersExecute()
        {
            await RefreshRegisters();
        }

        /// <summary>
        /// Reads all holding registers in one call and matches them to rows by address. Unchanged
        /// values mark the row Readed. Changed values mark it Updated, store the new value and
        /// deselect the row if it now equals the snapshot. A failed read returns silently; an
        /// exception shows an error notification.
        /// </summary>
        private async Task RefreshRegisters()
        {
            IsBusy = true;

            try
            {
                await Task.Run(async () =>
                {

                    var mpRead = await ModbusService.ReadHoldingRegistersAsync();
                    var dictValues = new Dictionary<ushort, byte[]>();

                    if (!mpRead.IsSuccess) return;

                    // Applies the same read-only/system filter as InitDeviceIdent; registers
                    // without a row, such as path registers left out there, are skipped by the
                    // address lookup below.
                    foreach (var register in mpRead.Result.Where(e =>
                            IncludeReadOnlyRegisters ? !e.IsSystem : !e.IsReadOnly && !e.IsSystem))
                    {
                        var reference =
                            RegisterReferences.FirstOrDefault(_ => _.DeviceRegister?.Address == register.Address);
                        if (reference != null)
                        {
                            if (reference.DeviceRegister.Value.Compare(register.Value))
                            {
                                reference.DisplayState = ValueStateEnum.Readed;
                            }
                            else
                            {
                                reference.DisplayState = ValueStateEnum.Updated;
                                reference.DeviceRegister.Value = register.Value;

                                if (reference.ValuesIsEqual)
                                {
                                    reference.IsSelected = false;
                                }

                                dictValues.Add(register.Address, register.Value);
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
                NotificationService.ShowError(Properties.Resources.MessageErrorOccurredDuringUpdate, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion
    }
}
