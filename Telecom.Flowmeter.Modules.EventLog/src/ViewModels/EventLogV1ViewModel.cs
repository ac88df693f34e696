/*
 * Reads a flowmeter's event log over Modbus and shows it in two forms. One is a flat list with one
 * row per record, used for the older report layout. The other is a matrix with one row per
 * timestamp and one column per event code, with colour-coded cells and source-group headers above.
 * A record count comes from two holding registers, then the raw log is read in file chunks, and
 * each 16-byte record is CRC-checked and parsed into both tables. States are then carried down the
 * matrix, and its columns are ordered by source and renamed with message descriptions from the
 * local database. Two DataGrids hand themselves in through load commands, and the header grid must
 * be set before parsing ends because column grouping binds it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Prism.Commands;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Design.Enums;
using Telecom.Flowmeter.Modules.EventLog.CRCSTM32;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Unity;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.HistoryData.Extensions;

namespace Telecom.Flowmeter.Modules.EventLog.ViewModels
{
    /// <summary>
    /// The base class supplies ModbusService and SqliteAccessService, which GetMessageFromDB uses
    /// alongside the IModbus instance injected in the constructor.
    /// </summary>
    internal class EventLogV1ViewModel : UnloadableViewModel
    {
        #region Fields
        private bool _IsVisible=true;

        private System.Windows.Visibility _IsVisible1 = System.Windows.Visibility.Hidden;


        /// <summary>
        /// Matrix shown in the main grid: Number and Date, then one column per event code named by
        /// its message description; replaced by Init and by the result of SortingColumns.
        /// </summary>
        private DataTable _EventsLog;

        /// <summary>
        /// Working matrix with the same rows but columns named by numeric event code; parsing fills
        /// it, SortingColumns reorders its columns in place, and OverrideDataTable copies it to map
        /// grid column positions back to codes.
        /// </summary>
        private DataTable _TempDB;

        /// <summary>
        /// Schema for the header grid: Number, Date, then one column per source group that has at
        /// least one event column.
        /// </summary>
        private DataTable _DataHeader;

        /// <summary>
        /// Flat one-row-per-record table for the older report layout; rebuilt empty before every
        /// read.
        /// </summary>
        private DataTable _TableForV1;

        /// <summary>
        /// Scratch table: SetFilter sets it to a schema clone and OverrideDataTable overwrites it
        /// twice while mapping columns.
        /// </summary>
        private DataTable _dataTable;

        private IModbus _modbus;
        /// <summary>
        /// Number of 16-byte records to read, set from GetCurrenntIndex; 0 after a failed register
        /// read.
        /// </summary>
        public ushort _CurrentIndex;
        public ushort _CurrentIndexForIndicator;
        private BusyIndicatorProgress _busyIndicator;
        public uint MaxIndex { get; set; } = 4352;
        public int MemoryOverflowWarningAt { get; set; } = 4339;
        public bool IsCyclic { get; set; }
        public bool IsOverflowDetected { get; set; }
        public RecordingMode EventLogMode { get; set; }
        private CRC Crc = new CRC();
        /// <summary>
        /// Used when the two pointer registers disagree; 4352 records of 16 bytes exactly fill the
        /// 69632-byte buffer in ReadRecordsFromEventLog.
        /// </summary>
        private const ushort maxRecordsinLogEvents = 4352;

        private ObservableCollection<EventMessageModel> _MessageItems;
        private ObservableCollection<DataRow> _DataRowItems;
        /// <summary>
        /// Source group names. Their order matters because GetSourceError returns entries by index,
        /// for example Filter[10] for codes 3000 to 3999. SortingColumns also lays out groups in
        /// this order.
        /// </summary>
        private ObservableCollection<string> _Filter = new ObservableCollection<string> { Properties.Resources.Meter, Properties.Resources.Calculator, Properties.Resources.Ray1, Properties.Resources.Ray2, Properties.Resources.Ray3, Properties.Resources.Ray4,
            Properties.Resources.Ray5, Properties.Resources.Ray6, Properties.Resources.Ray7, Properties.Resources.Ray8, Properties.Resources.Interface1, Properties.Resources.Interface2 };
        /// <summary>
        /// Choices for the source combo box: the all-sources entry plus each group that had columns
        /// after the last read.
        /// </summary>
        private ObservableCollection<string> _FilterSourceErrors = new ObservableCollection<string>();
        private string _SelectItemComboBox;
        private object syncLock1;

        /// <summary>
        /// Grids handed in by the two load commands; SetFilter, SortingColumns, UpdateCellWidth and
        /// OverrideDataTable all use them directly.
        /// </summary>
        private DataGrid dataGridGlobal;
        private DataGrid dataGridHeader;
        /// <summary>
        /// One entry per non-empty source group, in Filter order, with how many event columns it
        /// covers. It is null until SortingColumns first runs, and it sizes the header cells and
        /// builds the Excel header.
        /// </summary>
        private List<ColumnInfo> ColumnsInfo = null;

        private INotificationService _notification;
        /// <summary>
        /// Set when GetCurrenntIndex fails, so ReadRecordsFromEventLog reports an error rather than
        /// showing an empty log.
        /// </summary>
        private bool _countReadFailed;
        #endregion
        #region Constructor
        /// <summary>
        /// The record count is read first, then the message list is loaded. Parsing looks up every
        /// code's description, so the messages must be in place before any record is read. The
        /// grid-loaded path does not reread the count, so it uses the value read here.
        /// </summary>
        public EventLogV1ViewModel(IUnityContainer container,
            IModbus modbus, INotificationService notification)
            : base(container, Properties.Resources.TitleModule)
        {
            _notification = notification;
            _modbus = modbus;
           
            IsOverflowDetected = false;
            CurrentIndex = GetCurrenntIndex();
            GetMessageFromDB();
            Init();
            _TempDB = new DataTable();
            _TempDB.Columns.Add(new DataColumn(Properties.Resources.Number, typeof(uint)));
            _TempDB.Columns.Add(new DataColumn(Properties.Resources.Date, typeof(DateTime)));
            syncLock1 = new object();
            DataRowItems = new ObservableCollection<DataRow>();
            // Lets bindings to DataRowItems see changes made from other threads, with syncLock1 as
            // the shared lock.
            BindingOperations.EnableCollectionSynchronization(DataRowItems, syncLock1);
            Number = 16;
            DataGridLoadedCommand = new DelegateCommand<DataGrid>(DataGridLoadedCommandExecute);
            DataGridLoadedCommand1 = new DelegateCommand<DataGrid>(DataGridLoadedCommandExecute1);
            AutoGeneratingColumnCommand = new DelegateCommand<DataGridAutoGeneratingColumnEventArgs>(AutogenerationColumn);
            ReadCommand = new DelegateCommand(ReadLogEvent);
            SaveToExcel = new DelegateCommand(SaveGridToExcel);
            InitTableFoorV1();
        }
        #endregion



        #region Event handlers
        void AutogenerationColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            
        }
        /// <summary>
        /// Builds the eight-column flat table. Only the date column is typed DateTime and the rest
        /// hold strings. The column order matches the indexes written in GetValuestFromArray.
        /// </summary>
        private void InitTableFoorV1()
        {
            _TableForV1 = new DataTable();
            List<string> ListColumns = new List<string> {"Индекс записи","Сохранено","Дата","Критичность","Направление","Источник","Сообщение",
                "CRC"};
            foreach (string column in ListColumns)
            {
                if (column == "Дата")
                {
                    _TableForV1.Columns.Add(column, typeof(DateTime));
                }
                else
                {
                    _TableForV1.Columns.Add(column);
                }
            }
        }
        #endregion
        #region Commands

        public ICommand DataGridLoadedCommand { get; set; }
        public ICommand SaveToExcel { get; set; }
        public ICommand ReadCommand { get; set; }
        public ICommand AutoGeneratingColumnCommand { get; }
        /// <summary>
        /// Manual reread: resets all tables, rereads the record count from the device, reads and
        /// parses the log, then rebinds and styles the main grid. Both grids must already be loaded
        /// because dataGridGlobal and dataGridHeader are used without a null check.
        /// </summary>
        private async void ReadLogEvent()
        {
            Init();
            InitTableFoorV1();
            _TempDB = new DataTable();
            _TempDB.Columns.Add(new DataColumn(Properties.Resources.Number, typeof(uint)));
            _TempDB.Columns.Add(new DataColumn(Properties.Resources.Date, typeof(DateTime)));
            CurrentIndex = GetCurrenntIndex();
            await LoadRecords();
            // SetFilter runs after the read because it binds EventsLog, which the read replaces
            // with the sorted matrix.
            SetFilter(dataGridGlobal);
            // A layout pass is forced so the generated columns have an ActualWidth before those
            // widths are copied into the header grid.
            dataGridGlobal.UpdateLayout();
            dataGridHeader.UpdateLayout();
            if (dataGridGlobal.Items.Count == 0)
            {
                return;
            }
            // Number and Date align one to one; each remaining header column spans a group of
            // event columns, which UpdateCellWidth sums.
            dataGridHeader.Columns[0].Width = dataGridGlobal.Columns[0].ActualWidth;
            dataGridHeader.Columns[1].Width = dataGridGlobal.Columns[1].ActualWidth;
            if (dataGridHeader != null && dataGridHeader.Columns.Count > 2)
            {
                UpdateCellWidth(dataGridGlobal);
            }

        }
        /// <summary>
        /// Yes or OK exports the flat table; any other answer exports the matrix with a built
        /// header row. Any exception raised while building or writing becomes an error
        /// notification.
        /// </summary>
        private void SaveGridToExcel()
        {
            try
            {
                MessageBoxResult result = MessageBox.Show("Сохранить отчет в предыдущей версии?", "Выбор формы отчета", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes || result == MessageBoxResult.OK)
                {
                    new WriterExcel.ExcelFileCreatorV1(_TableForV1, _TableForV1, _modbus.ConnectedDevice.Device.Name, _modbus.ConnectedDevice.Device.DisplaySerialNumber);
                    _notification.ShowInfo("Файл успешно сохранен", true);
                }
                else
                {
                    // Header for the matrix export starts with two unnamed columns over Number and
                    // Date. Each group then adds its name followed by Number-1 unnamed columns. A
                    // group with 3 event codes therefore takes 3 columns, its name plus 2 blanks,
                    // above its 3 event columns. While ColumnsInfo is still null the loop throws,
                    // and the catch reports it.
                    DataTable table = new DataTable();
                    table.Columns.Add();
                    table.Columns.Add();
                    foreach (var item in ColumnsInfo)
                    {
                        table.Columns.Add(item.NameColumn);
                        for (int i = 0; i < item.Number - 1; i++)
                        {
                            table.Columns.Add();
                        }
                    }
                    new WriterExcel.ExcelFileCreator(EventsLog, table, _modbus.ConnectedDevice.Device.Name, _modbus.ConnectedDevice.Device.DisplaySerialNumber);
                    _notification.ShowInfo("Файл успешно сохранен", true);
                }
            }
            catch (Exception ex)
            {

                _notification.ShowError(ex.Message, true);
            }
             
    
        }

        public DelegateCommand<DataGrid> DataGridLoadedCommand1 { get; private set; }
        /// <summary>
        /// Stores the header grid; a null argument leaves the previous reference.
        /// </summary>
        private void DataGridLoadedCommandExecute1(DataGrid dataGrid)
        {
            if (dataGrid != null)
            {
                dataGridHeader = dataGrid;
            }
        }
        /// <summary>
        /// Runs when the main grid loads: rebuilds the tables and reads the log using the count
        /// read in the constructor, then binds and styles the grid. The header grid must have been
        /// handed in by the time parsing finishes.
        /// </summary>
        private async void DataGridLoadedCommandExecute(DataGrid dataGrid)
        {
            Init();
            _TempDB = new DataTable();
            _TempDB.Columns.Add(new DataColumn(Properties.Resources.Number, typeof(uint)));
            _TempDB.Columns.Add(new DataColumn(Properties.Resources.Date, typeof(DateTime)));
            InitTableFoorV1();
            await LoadRecords();
            if (dataGrid != null)
            {
                dataGridGlobal = dataGrid;

                SetFilter(dataGridGlobal);
                dataGridGlobal.UpdateLayout();
                if (dataGrid.Items.Count == 0)
                {
                    return;
                }
                dataGridHeader.Columns[0].Width = dataGrid.Columns[0].ActualWidth;
                dataGridHeader.Columns[1].Width = dataGrid.Columns[1].ActualWidth;
                if (dataGridHeader != null && dataGridHeader.Columns.Count > 2)
                {
                    UpdateCellWidth(dataGridGlobal);
                }
            }
        }
        /// <summary>
        /// Binds the grid to EventsLog and gives every event column, index 2 onward, a cell style
        /// that turns the numeric state into a colour and hides the number.
        /// </summary>
        private void SetFilter(DataGrid dataGrid)
        {
            List<SolidColorBrush> brush;
            // Event columns lose user sorting; Number and Date keep it.
            for (int i = 2; i < dataGrid.Columns.Count; i++)
            {
                dataGrid.Columns[i].CanUserSort = false;
            }
            dataTable = EventsLog.Clone();
            dataGrid.ItemsSource = EventsLog.DefaultView;
            // Colour per state value, indexed by value minus 3: 3 and 6 are yellow, 4 and 7 blue,
            // 5 and 8 red. GetValuestFromArray writes 3 plus type for an arrival, 6 plus type for
            // a departure merged into a timestamp, and 5 for a CRC failure. Types 0, 1 and 2
            // therefore map to yellow, blue and red.
            brush = new List<SolidColorBrush> { Brushes.Yellow, Brushes.Blue, Brushes.Red,
            Brushes.Yellow, Brushes.Blue, Brushes.Red};
            for (int i = 2; i < dataTable.Columns.Count; i++)
            {
                Style styleCell = new Style(typeof(DataGridCell));
                styleCell.BasedOn = (Style)Application.Current.Resources["DataGridCellDefaultStyle"];
                for (int v = 3; v < 9; v++)
                {
                    DataTrigger dataTrigger1 = new DataTrigger();
                    // Each trigger compares the cell's bound text with the state string. A match
                    // paints the background and makes the text transparent, and a cell holding 0
                    // shows blank.
                    dataTrigger1.Binding = new Binding(dataTable.Columns[i].ColumnName);
                    dataTrigger1.Value = v.ToString();
                    dataTrigger1.Setters.Add(new Setter(Control.BackgroundProperty, brush[v - 3]));
                    dataTrigger1.Setters.Add(new Setter(Control.ForegroundProperty, Brushes.Transparent));

                    DataTrigger baseTrigger = new DataTrigger();
                    baseTrigger.Binding = new Binding(dataTable.Columns[i].ColumnName);
                    baseTrigger.Value = "0";
                    baseTrigger.Setters.Add(new Setter(Control.ForegroundProperty, Brushes.Transparent));
                    styleCell.Triggers.Add(dataTrigger1);
                    styleCell.Triggers.Add(baseTrigger);
                }
                // Every styled cell gets a one-pixel gray border so the coloured blocks stay
                // separated.
                styleCell.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(1)));
                styleCell.Setters.Add(new Setter(Control.BorderBrushProperty, Brushes.Gray));
                dataGrid.Columns[i].CellStyle = styleCell;

            }
            
        }

        private void OnDataRowItemsSourceUpdated(object sender, DataTransferEventArgs e)
        {
            
        }
        #endregion
        #region Methods
        /// <summary>
        /// Resets the matrix to its two fixed columns and the header schema to empty, then
        /// refreshes the recording mode from the device config register through SetCyclic.
        /// </summary>
        public void Init()
        {
            _EventsLog = new DataTable();
            _EventsLog.Columns.Add(new DataColumn(Properties.Resources.Number, typeof(uint)));
            _EventsLog.Columns.Add(new DataColumn(Properties.Resources.Date, typeof(DateTime)));
            DataHeader = new DataTable();
            IsCyclic = SetCyclic();
            EventLogMode =
                IsCyclic
                ? RecordingMode.Cyclic
                : RecordingMode.Queued;
        }
        #endregion
        #region Properties

        public bool IsVisible
        {
            get { return _IsVisible; }
            set { SetProperty(ref _IsVisible, value); }
        }
        public System.Windows.Visibility isVisible1
        {
            get { return _IsVisible1; }
            set { SetProperty(ref _IsVisible1, value); }
        }

        public ushort CurrentIndex
        {
            get { return _CurrentIndex; }
            set { SetProperty(ref _CurrentIndex, value); }
        }

        public ObservableCollection<EventMessageModel> MessageItems
        {
            get { return _MessageItems; }
            set { SetProperty(ref _MessageItems, value); }
        }

        public ObservableCollection<string> Filter
        {
            get { return this._Filter; }
            set { SetProperty(ref _Filter, value); }
        }

        public int Number { get; set; }
        public string SelectItemComboBox
        {
            get { return _SelectItemComboBox; }
            // Every selection change reapplies column visibility through OverrideDataTable, which
            // needs both grids loaded.
            set { SetProperty(ref _SelectItemComboBox, value); OverrideDataTable(value); }
        }
        public DataTable EventsLog
        {
            get { return _EventsLog; }
            set { SetProperty(ref _EventsLog, value); }
        }
        public DataTable DataHeader
        {
            get { return _DataHeader; }
            set { SetProperty(ref _DataHeader, value); }
        }
        /// <summary>
        /// View over whatever table EventsLog holds when read; each read replaces that table.
        /// </summary>
        public DataView GridData
        {
            get => _EventsLog.DefaultView;
        }
        public ObservableCollection<DataRow> DataRowItems
        {
            get { return this._DataRowItems; }
            set { SetProperty(ref _DataRowItems, value); }
        }
        public ObservableCollection<string> FilterSourceErrors
        {
            get { return this._FilterSourceErrors; }
            set { SetProperty(ref _FilterSourceErrors, value); }
        }

        private int _CountEntries;
        /// <summary>
        /// Group name plus how many consecutive event columns it covers in the sorted matrix.
        /// </summary>
        public struct ColumnInfo
        {
            public string NameColumn;
            public int Number;
        }
        public int CountEntries
        {
            get { return _CountEntries; }
            set { SetProperty(ref _CountEntries, value); }
        }
        public DataTable dataTable
        {
            get { return _dataTable; }
            set { SetProperty(ref _dataTable, value); }
        }
        #endregion

        /// <summary>
        /// Перепись таблицы и сокрытие необходимого столбца
        /// </summary>
        /// <param name="SelectedItem"></param>
        private void OverrideDataTable(string SelectedItem)
        {
            // SortingColumns reordered _TempDB in place, so it shares column order with the grid
            // but keeps numeric code names. Column i here therefore gives the code of grid column
            // i. With the all-sources entry every column stays visible. Otherwise a column stays
            // visible only if its name is non-numeric (Number, Date) or its code maps to the
            // selection; selecting Ray2 leaves codes 6000 to 6999. Errors inside the check are
            // swallowed.
            dataTable = _TempDB.Copy();
            for (int i = 0; i < dataGridGlobal.Columns.Count; i++)
            {
                dataGridGlobal.Columns[i].Visibility = System.Windows.Visibility.Visible;
                if (SelectItemComboBox != Properties.Resources.FilterAll)
                {
                    try
                    {
                        int val = 0;
                        if (int.TryParse(dataTable.Columns[i].ColumnName, out val))
                        {
                            string nameSource = GetSourceError(val);
                            if (nameSource != SelectItemComboBox)
                            {
                                dataGridGlobal.Columns[i].Visibility = System.Windows.Visibility.Hidden;

                            }
                        }

                    }
                    catch
                    {

                    }
                }
            }
            // The header grid pass walks from the last column down to index 2, so Number and Date
            // stay visible, and keeps only the header column whose name equals the selection.
            dataTable = DataHeader.Clone();
            for (int i = dataGridHeader.Columns.Count - 1; i > 1; i--)
            {
                dataGridHeader.Columns[i].Visibility = System.Windows.Visibility.Visible;
                if (SelectItemComboBox != Properties.Resources.FilterAll)
                {
                    if (dataTable.Columns[i].ColumnName != SelectedItem)
                    {
                        dataGridHeader.Columns[i].Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
        }
        /// <summary>
        /// Maps an event code to its source group by thousands: 1000s Meter, 2000s Calculator,
        /// 3000s and 4000s the two interfaces, 5000s to 11000s Ray1 to Ray7, and 12000 or more
        /// Ray8. Codes below 1000 give an empty string, which matches no group. For example, 6123
        /// returns Filter[3], the Ray2 entry, and the substituted CRC code 2009 lands in
        /// Calculator.
        /// </summary>
        string GetSourceError(int CodeError)
        {
            string result = "";
            if (CodeError >= 1000 && CodeError < 2000)
            {
                return Filter[0];
            }
            if (CodeError >= 2000 && CodeError < 3000)
            {
                return Filter[1];
            }
            if (CodeError >= 3000 && CodeError < 4000)
            {
                return Filter[10];
            }
            if (CodeError >= 4000 && CodeError < 5000)
            {
                return Filter[11];
            }
            if (CodeError >= 5000 && CodeError < 6000)
            {
                return Filter[2];
            }
            if (CodeError >= 6000 && CodeError < 7000)
            {
                return Filter[3];
            }
            if (CodeError >= 7000 && CodeError < 8000)
            {
                return Filter[4];
            }
            if (CodeError >= 8000 && CodeError < 9000)
            {
                return Filter[5];
            }
            if (CodeError >= 9000 && CodeError < 10000)
            {
                return Filter[6];
            }
            if (CodeError >= 10000 && CodeError < 11000)
            {
                return Filter[7];
            }
            if (CodeError >= 11000 && CodeError < 12000)
            {
                return Filter[8];
            }
            if (CodeError >= 12000)
            {
                return Filter[9];
            }
            return result;
        }

        /// <summary>
        /// Shows a cancellable busy indicator with range 1 to CurrentIndex, runs the read with a
        /// progress callback that writes into it, and hides it afterwards. Cancel only sets the
        /// token, and the read checks it after each chunk arrives. The read catches its own
        /// exceptions, so the indicator is hidden after a failure as well.
        /// </summary>
        private async Task<List<int>> LoadRecords()
        {
            var cancellationTokenSource = new CancellationTokenSource();
            
            _busyIndicator = BusyIndicatorService.Show(new BusyIndicatorProgress(1, CurrentIndex) { ShowProgress = true, CanCancel = true,Title = "Чтение журнала событий", CancelCallback = () => cancellationTokenSource.Cancel() });

            List<int> list = await this.ReadRecordsFromEventLog(new Progress<int>(percents => _busyIndicator.Value = percents), cancellationTokenSource.Token);
            BusyIndicatorService.Hide();
            return list;
        }
        /// <summary>
        /// Called by the constructor and ReadLogEvent; the callers store the result in the
        /// CurrentIndex property.
        /// </summary>
        public ushort GetCurrenntIndex()
        {
            // This local shadows the CurrentIndex property, which is not changed until the caller
            // assigns the return value.
            ushort CurrentIndex=0;
            _countReadFailed = false;
            try
            {
                // Two pointer registers are read. If they disagree, the full log size of 4352
                // records is used instead. After an exception, 0 is returned and the failure is
                // remembered so the following read reports an error.
                CurrentIndex = (ushort)_modbus.ReadHoldingRegister(this._modbus.GetRegisterByCode(RegisterCodeEnum.EventLogRelativeNum)).Result.Value.Convert1(typeof(ushort));
                ushort CurrentIndex1 = (ushort)_modbus.ReadHoldingRegister(this._modbus.GetRegisterByCode(RegisterCodeEnum.EventLogCurrentIndex)).Result.Value.Convert1(typeof(ushort));
                CurrentIndex = CurrentIndex == CurrentIndex1?CurrentIndex: maxRecordsinLogEvents;
               

            }
            catch
            {
                CurrentIndex = 0;
                _countReadFailed = true;
            }
            return CurrentIndex;
        }
        /// <summary>
        /// Reads CurrentIndex × 16 bytes of raw log into one buffer, then parses every record,
        /// carries states forward and publishes the sorted matrix as EventsLog. Any exception is
        /// reported as an error notification and leaves EventsLog as Init built it, with no rows.
        /// This covers cancellation, a short reply, the earlier count failure and a missing header
        /// grid.
        /// </summary>
        private async Task<List<int>> ReadRecordsFromEventLog(IProgress<int> progress,CancellationToken cancellationToken)
        {
            List<int> resultList = new List<int>();
            try
            {
                if (_countReadFailed)
                {
                    throw new InvalidOperationException("Ошибка чтения файла из прибора");
                }
                // The buffer holds the largest log: 4352 records × 16 bytes = 69632.
                int fileSize = 69632;
                int SizeRecord = 16;
                byte[] records = new byte[fileSize];

                byte[] record = new byte[SizeRecord];
                // Device storage is read as numbered files starting at 2000, each MemorySize
                // (20000) bytes long, at most MessageSize (244) bytes per request.
                uint StartFile = 2000;
                uint MemorySize = 20000;
                uint MessageSize = 244;
                uint counter = 0;
                uint CounterBytes = 0;
                uint MessResultSize = 0;
                int DiscreteIndex = 1;
                uint CurrentSize = CurrentIndex*16u;
                uint address = 0;
                // DiscreteIndex scales byte progress for the indicator. With a full log of 4352
                // records (69632 bytes) it is 1. With 100 records (1600 bytes) it is 69632 / 1600
                // = 43 by integer division. With a count of 0 it stays 1 and the loop does not
                // run.
                if (CurrentSize > 0)
                {
                    DiscreteIndex = fileSize / (int)CurrentSize;
                }

                address = 0;
                while (CounterBytes < CurrentSize)
                {
                    uint length_to_read = MessageSize;

                    uint size = CurrentSize;
                    // Reaching the end of a file moves to the next file number and restarts at
                    // offset 0.
                    if (address == MemorySize)
                    {
                        address = 0;
                        StartFile += 1;
                    }
                    if (length_to_read == 0)
                    {
                        length_to_read = MessageSize;
                    }
                    // The branches pick 244, the bytes left in this file, or the bytes left in the
                    // log. With 100 records (1600 bytes), six 244-byte chunks reach 1464 and the
                    // last request reads the remaining 136. Inside a file, 81 full chunks reach
                    // 19764, so a 236-byte read finishes the 20000 bytes before the next file.
                    if (MemorySize - address >= MessageSize && (size - counter) >= MessageSize)
                    {
                        length_to_read = MessageSize;
                    }
                    if ((MemorySize - address) > MessageSize && (size - counter) < MessageSize)
                    {
                        length_to_read = size - counter;
                    }
                    if ((MemorySize - address) < MessageSize && (size - counter) > MessageSize)
                    {
                        length_to_read = MemorySize - address;
                    }
                    if ((MemorySize - address) < MessageSize && (size - counter) < MessageSize)
                    {
                        if ((MemorySize - address) <= (size - counter))
                        {
                            length_to_read = (MemorySize - address);
                        }
                        else
                        {
                            length_to_read = size - counter;
                        }

                    }
                    StartFile = StartFile + (address / 20000);
                    // Offset and length go out in 16-bit words, so byte values are halved; a
                    // 244-byte chunk asks for 122 registers.
                    var promise = await _modbus.ReadFileAsync1(StartFile, address/2, length_to_read/2);
                    // A reply shorter than 6 bytes carries no record data and aborts the whole
                    // read.
                    if (promise.Result.Length < 6)
                    {
                        throw new InvalidOperationException("Ошибка чтения файла из прибора");
                    }
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException("Операция была отменена.");
                    }

                    // Byte 2 of the reply minus 2 is the count of data bytes, which start at
                    // offset 5. This matches the Modbus read-file-record reply, where a length
                    // byte and a reference-type byte come before the data. Positions advance by
                    // what the device returned.
                    MessResultSize = promise.Result[2] - 2u;
   
                    Array.Copy(promise.Result, 5, records, (int)CounterBytes, (int)MessResultSize);
                    CounterBytes += MessResultSize;
                    counter += MessResultSize;
                    address += MessResultSize;
                    // The division is integer division done before the cast, so Math.Round changes
                    // nothing. With a full log, the first 244-byte chunk reports 1 + 244 / 16 =
                    // 16.
                    progress.Report(1+(int)Math.Round((double)((long)counter * DiscreteIndex / SizeRecord)));
                }
                // Only the first CurrentIndex records are parsed, in buffer order, each copied
                // into the reusable 16-byte record array. FillRows relies on that order to carry
                // states from row to row.
                for (int i = 0; i < CurrentIndex; i++)
                {
                    Array.Copy(records, i * SizeRecord, record, 0, SizeRecord);
                    GetValuestFromArray(record);
                }
                // FillRows must run before SortingColumns so the carried values end up in the copy
                // that becomes EventsLog.
                FillRows();
                EventsLog = SortingColumns(_TempDB);
                _notification.ShowSuccess("Журнал событий успешно прочитан", true);
                return resultList;
            }
            catch (Exception ex )
            {
                _notification.ShowError(ex.Message, true);

            }

            return resultList;
        }



        /// <summary>
        /// Sets each group header's width to the sum of the ActualWidth of the event columns it
        /// covers, walking the main grid from column 2 in step with ColumnsInfo. With Meter (3
        /// codes) and Ray1 (2 codes), header column 2 gets main columns 2 to 4 and header column 3
        /// gets columns 5 and 6. MaxWidth stops the header column from growing past that sum.
        /// </summary>
        private void UpdateCellWidth(DataGrid dataGrid)
        {
            int cont = 2;
            for (int i = 2; i < dataGridHeader.Columns.Count; i++)
            {
                double totalWidth = 0;
                for (int k = 0; k < ColumnsInfo[i - 2].Number; k++)
                {
                    totalWidth += dataGrid.Columns[cont].ActualWidth;
                    cont++;
                }
                dataGridHeader.Columns[i].Width = totalWidth;
                dataGridHeader.Columns[i].MaxWidth = totalWidth;
            }
        }

        /// <summary>
        /// Decodes one little-endian 16-byte record: bytes 0-1 are the index, 4-7 the raw date, 8
        /// the type, 9-10 the event code, 11 the direction and 12-15 the CRC. Bytes 2-3 are not
        /// read. It adds one flat-table row and writes a state into the matrix row for that
        /// timestamp.
        /// </summary>
        private void GetValuestFromArray(byte[] d)
        {
            int crcError = 0;
            try
            {
                // The second byte is the high byte, so bytes 0x34, 0x12 give 0x1234.
                ushort Index = ConvertToUShort(d[0], d[1]);
                uint Date = ConvertToUInt(d[4], d[5], d[6], d[7]);
                byte Type = d[8];
                ushort CodeMessage = ConvertToUShort(d[9], d[10]);
                byte Direction = d[11];
                uint CRC_task = ConvertToUInt(d[12], d[13], d[14], d[15]);
                // The CRC covers the first 12 bytes, that is 16 minus the 4 stored CRC bytes.
                uint CrcResultOfCalc = Crc.CRC32table(d, d.Length - 4);
                

                // On a mismatch the record is shown as code 2009, which is looked up like any
                // other code, and the flag marks it in both tables.
                if (CRC_task != CrcResultOfCalc)
                {
                    CodeMessage = 2009;
                    crcError = 1;
                }
                // First throws if no message has this code, and the catch below then drops the
                // whole record from both tables.
                string message = MessageItems.First(a => a.Code == CodeMessage).Description;
                string DateStr = (ModbusConverter.ConvertToDate(Date).ToString());
                var rowForHeader = _TableForV1.NewRow();
                rowForHeader[0] = Index.ToString();
                rowForHeader[1] = "--";
                rowForHeader[2] = (ModbusConverter.ConvertToDate(Date));
                // Type 1, type 0 and any other value get three different severity labels, and
                // direction 1 and any other value get two labels. Column 1 always holds a fixed
                // placeholder.
                rowForHeader[3] = Type == 1 ? "Предупреждение" : Type == 0 ? "Инфо" : "Критическая";
                rowForHeader[4] = Direction != 1 ? "Уход" : "Приход";
                rowForHeader[5] = GetSourceError(CodeMessage).ToString();
                rowForHeader[6] = message;
                rowForHeader[7] = crcError == 0 ? "" : "ОшибкаCRC";
                _TableForV1.Rows.Add(rowForHeader);

                // Each event code gets its own matrix column, named by the code number, the first
                // time it appears.
                if (!_TempDB.Columns.Contains(CodeMessage.ToString()))
                {
                    _TempDB.Columns.Add(new DataColumn(CodeMessage.ToString()));
                }
                var nameColumn = CodeMessage.ToString();
                if (!_TempDB.Columns.Contains(nameColumn))
                {
                    _TempDB.Columns.Add(new DataColumn(nameColumn));
                }
                DataRow temp_row;
                var _rows_count = _TempDB.Rows.Count;
                DataRow last_row = _rows_count > 0 ? _TempDB.Rows[_rows_count - 1] : null;

                // Only the last row is compared, so consecutive records whose date text is
                // identical share one matrix row.
                if (_rows_count > 0 && last_row[1].ToString() == DateStr)
                {
                    temp_row = last_row;
                    // In a merged row a CRC error writes 5. Direction 0 writes 6 plus type unless
                    // the cell already holds 0, and an unset cell has empty text, so it takes this
                    // branch too. Otherwise direction 1 writes 3 plus type and any other direction
                    // writes itself. A type-1 arrival writes 4, and a type-1 departure in the same
                    // second then writes 7.
                    if (crcError == 1)
                    {
                        temp_row[nameColumn] = 5;
                    }
                    else if (last_row[nameColumn].ToString() != "0" && Direction.ToString() == "0")
                    {
                        temp_row[nameColumn] = 6 + Type;
                    }
                    else
                    {
                        temp_row[nameColumn] = Direction == 1 ? (int)(Direction + Type + 2) : Direction;
                    }
                }
                else
                {
                    // A new row gets 5 for a CRC error, 3 plus type for direction 1 (3, 4 or 5 for
                    // types 0, 1, 2), and otherwise the direction value itself.
                    temp_row = _TempDB.NewRow();
                    if (crcError == 1)
                    {
                        temp_row[nameColumn] = 5;
                    }
                    else
                    {
                        temp_row[nameColumn] = Direction == 1 ? (int)(Direction + Type + 2) : Direction;
                    }
                    // Number and Date are filled only for a new row; the table converts the date
                    // text into its DateTime column.
                    temp_row[Properties.Resources.Number] = Index;
                    temp_row[Properties.Resources.Date] = DateStr;
                    _TempDB.Rows.Add(temp_row);

                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// Carries states down the matrix. For each pair of neighbouring rows, an event column
        /// whose earlier value is 1 to 5 is copied into the later row if that cell is still unset.
        /// Because rows are walked in order, a value runs on until a row sets the column. An
        /// arrival written as 4 in row 3 fills empty rows 4 and 5 and stops at row 6, where a
        /// departure wrote 0. Values 6 to 8 are not carried.
        /// </summary>
        private void FillRows()
        {
            string PowerOffName = "";
            try
            {
                // The skipped column name is the code 2003 as text. If the firmware has no such
                // message, First throws and no column is skipped.
                PowerOffName = MessageItems.First(a => a.Code == 2003).Code.ToString();
            }
            catch
            {

            }
            // With fewer than two rows there is nothing to carry.
            if (_TempDB.Rows.Count > 1)
            {
                int value;
                for (int i = 0; i < _TempDB.Rows.Count - 1; i++)
                {
                    DataRow lastrow = _TempDB.Rows[i];
                    DataRow nextrow = _TempDB.Rows[i + 1];
                    for (int j = 2; j < _TempDB.Columns.Count; j++)
                    {
                        if (PowerOffName != _TempDB.Columns[j].ColumnName)
                        {
                            value = -1;
                            try
                            {
                                int.TryParse(lastrow[j].ToString(), out value);
                                if (value > 0 && value < 6)
                                {
                                    if (nextrow[j].ToString() == "")
                                    {
                                        nextrow[j] = value;
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Groups event columns by source, builds the header schema and combo choices, and binds
        /// the header grid. It then returns a copy of the matrix whose columns are renamed to
        /// message descriptions. Reordering is done on the passed table itself, which keeps _TempDB
        /// aligned with the main grid for OverrideDataTable.
        /// </summary>
        private DataTable SortingColumns(DataTable dataTable)
        {

            // HeaderFilter becomes the wanted column order: Number, Date, then each group's codes
            // in Filter order.
            List<string> HeaderFilter = new List<string> { Properties.Resources.Number, Properties.Resources.Date };
            DataHeader.Clear();
            foreach (string item in HeaderFilter)
            {
                if (!DataHeader.Columns.Contains(item))
                {
                    DataHeader.Columns.Add(item);
                }
            }
            FilterSourceErrors.Clear();
            FilterSourceErrors.Add(Properties.Resources.FilterAll);
            ColumnsInfo = new List<ColumnInfo>();
            // Groups are visited in Filter order and their codes collected in current column
            // order. Groups without codes get no header column and no combo entry.
            foreach (string item in Filter)
            {
                int CountSubColumns = 0;
                foreach (DataColumn column in dataTable.Columns)
                {
                    try
                    {
                        int val = 0;
                        if (!int.TryParse(column.ColumnName, out val))
                        {
                            continue;
                        }
                        if (GetSourceError(val) == item)
                        {
                            HeaderFilter.Add(column.ColumnName);
                            CountSubColumns++;
                        }
                    }
                    catch
                    {

                    }
                }
                if (CountSubColumns > 0)
                {
                    ColumnInfo columnInfo = new ColumnInfo();
                    columnInfo.NameColumn = item;
                    columnInfo.Number = CountSubColumns;
                    FilterSourceErrors.Add(item);
                    ColumnsInfo.Add(columnInfo);
                    DataHeader.Columns.Add(item);
                }
            }
            //Сортировка datatable
   
            DataTable dataTableForHeder = DataHeader.Clone();
            // The header grid gets a single empty row of the group schema, so its column headers
            // carry the group names.
            dataTableForHeder.Rows.Add(dataTableForHeder.NewRow());
            dataGridHeader.MaxHeight = 40;
            dataGridHeader.ItemsSource = dataTableForHeder.DefaultView;
            foreach (DataGridColumn column in dataGridHeader.Columns)
            {
                column.CanUserSort = false;
            }
            // OrderBy is stable and keys on each name's position in HeaderFilter. A name not in
            // the list, such as a code below 1000 with no group, gets -1 and moves ahead of all
            // others.
            var sortedColumns = dataTable.Columns.Cast<DataColumn>().OrderBy(c => HeaderFilter.IndexOf(c.ColumnName)).ToList();

            for (int i = 0; i < sortedColumns.Count; i++)
            {
                sortedColumns[i].SetOrdinal(i);
            }

            // Renaming happens on a copy, so _TempDB keeps numeric names. A description already
            // used by another column gets up to 10 underscores appended until it is free, so two
            // codes both described as A become A and A_. A code with no message keeps its number
            // because the exception is swallowed.
            var result = dataTable.Copy();
            if (result.Columns.Count > 2)
            {

                for (int i = 2; i < result.Columns.Count; i++)
                {
                    int code = 0;
                    string DubCode = "";
                    try
                    {
                        if(int.TryParse(result.Columns[i].ColumnName, out code))
                        {
                            var Name = MessageItems.First(a => a.Code == code).Description.ToString();
                            if (result.Columns.Contains(Name+DubCode))
                            {
                                for (int j = 0; j < 10; j++)
                                {
                                    DubCode += "_";
                                    if (!result.Columns.Contains(Name + DubCode))
                                    {
                                        break;
                                    }
                                }
                            }                          
                            result.Columns[i].ColumnName = Name + DubCode;

                        }
                    }
                    catch
                    {
                    }
                }
            }
            return result;
        }
        private string AddSpaceToMes(string mes)
        {
            return mes = mes + " ";
        }
        /// <summary>
        /// Loads event descriptions for the connected device's firmware; a parsed code missing from
        /// this list causes its record to be dropped.
        /// </summary>
        private void GetMessageFromDB()
        {
            int firmwareId = base.ModbusService.ConnectedDevice.Device.FirmWare.Id;
            MessageItems = new ObservableCollection<EventMessageModel>(base.SqliteAccessService.EventMessages.GetAllByFirmWareId(firmwareId));
        }
        /// <summary>
        /// In these helpers the first argument is the low byte and each later one is shifted 8 bits
        /// higher.
        /// </summary>
        private ushort ConvertToUShort(byte a, byte b) => (ushort)(b << 8 | a);

        private int ConvertToInt(byte a, byte b, byte c, byte d) => (int)(d << 24 | c << 16 | b << 8 | a);

        private uint ConvertToUInt(byte a, byte b, byte c, byte d) => (uint)(d << 24 | c << 16 | b << 8 | a);
        /// <summary>
        /// Reads the event-log config register and tests mask 1 for the cyclic flag; a failed read
        /// leaves IsCyclic false, which Init turns into Queued mode.
        /// </summary>
        private bool SetCyclic()
        {
            this.IsCyclic = false;
            RegisterModel byRegisterCode = this._modbus.GetRegisterByCode(RegisterCodeEnum.EventLogConfig);
            PromiseResult<RegisterModel> promiseResult = this._modbus.ReadHoldingRegister(byRegisterCode);
            if (promiseResult.IsSuccess)
            {
                ushort num = (ushort)promiseResult.Result.Value.Convert1(typeof(ushort));
                this.IsCyclic = num.IsMaskSet((ushort)1);
            }
            return this.IsCyclic;

        }
    }
}
