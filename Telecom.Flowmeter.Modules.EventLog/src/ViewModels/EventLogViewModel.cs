/*
 * Keeps the connected device's event log in the local database and shows it. ReadAsync opens a
 * device reader and fetches the entries after the last stored one. It translates each entry's raw
 * severity, source, direction and message codes into database ids, stores the entries that
 * translate, and then reloads Items from the database. Items is always replaced by a fresh
 * collection, so the view sees one property change. SaveGridToExcel turns the shown Items into a
 * DataTable through ToDataTable and hands it to the Excel writer. Failures are logged or shown
 * through the notification service; they are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.Commands;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.EventLog.Converters;
using Telecom.Flowmeter.Modules.EventLog.Properties;
using Telecom.Flowmeter.Modules.EventLog.Services;
using Telecom.Flowmeter.Modules.EventLog.WriterExcel;
using Telecom.Flowmeter.Services.HistoryData;
using Unity;

namespace Telecom.Flowmeter.Modules.EventLog.ViewModels
{
    /// <summary>
    /// Event log screen of the register-read log (EventLogView): reads the entries the database
    /// lacks from the device, stores them with their severity, source, direction and message,
    /// shows the stored log of the device and exports it in the list form of ExcelFileCreatorV1.
    /// </summary>
    internal class EventLogViewModel : UnloadableViewModel
    {
        private ObservableCollection<LogEventModel> _items = new ObservableCollection<LogEventModel>();

        public EventLogViewModel(IUnityContainer container) : base(container, Resources.TitleModule)
        {
            ReadCommand = new DelegateCommand(async () => await ReadAsync());
            SaveToExcel = new DelegateCommand(SaveGridToExcel);
            // LoadItems runs in the constructor, so a device must already be connected when the
            // view model is created: DeviceId reads the connection without a null check.
            LoadItems();
        }

        public DelegateCommand ReadCommand { get; }

        public DelegateCommand SaveToExcel { get; }

        public ObservableCollection<LogEventModel> Items
        {
            get => _items;
            private set => SetProperty(ref _items, value);
        }

        /// <summary>
        /// Read on each use, so it follows whatever device is connected at that moment.
        /// </summary>
        private int DeviceId => ModbusService.ConnectedDevice.Device.Id;

        /// <summary>
        /// Reads on from the last stored entry; an entry with a code the converters or the
        /// database do not know is reported and not stored.
        /// </summary>
        public async Task ReadAsync()
        {
            try
            {
                // The using block disposes the reader after storing as well as when reading
                // throws.
                using (var reader = new Rentera100EventLogReader(ModbusService, NotificationService))
                {
                    // The reader's context is initialised before DeviceReader starts using the
                    // reader.
                    await reader.InitContext();
                    // The last stored entry is the starting point, so only newer entries are
                    // fetched from the device.
                    var last = SqliteAccessService.LogEvents.GetLastEventByDeviceId(DeviceId);
                    var entries = await new DeviceReader(reader).ReadAll(last, new CancellationTokenSource());

                    // Message codes are matched against the list for the device's firmware, loaded
                    // once for the whole batch rather than once per entry.
                    var messages = SqliteAccessService.EventMessages.GetAllByFirmWareId(ModbusService.ConnectedDevice.Device.FirmWareId);
                    var toStore = new List<LogEventModel>();
                    foreach (LogEventModel entry in entries)
                    {
                        // Each entry has its own try, so one untranslatable entry is reported and
                        // skipped while the rest of the batch is still stored.
                        try
                        {
                            entry.EventSeverityId = (int)new Rentera100SeverityDbConverter().ToDatabaseCode(entry.SeverityCode);
                            entry.EventSourceId = (int)new Rentera100SourceDbConverter().ToDatabaseCode(entry.SourceCode);
                            entry.EventDirectionId = (int)new Rentera100DirectionDbConverter().ToDatabaseCode(entry.DirectionCode);
                            // A message code missing from the firmware's list is turned into an
                            // ArgumentException so that it takes the same report-and-skip path as
                            // an unknown converter code.
                            entry.EventMessageId = messages.FirstOrDefault(m => m.Code == entry.MessageCode)?.Id
                                                   ?? throw new ArgumentException(Resources.MessageEventLogErrorMessageNotFound);
                            toStore.Add(entry);
                        }
                        catch (ArgumentException e)
                        {
                            NotificationService.ShowError(e.Message, true);
                        }
                    }
                    // All translated entries are stored in one AddRange; when none translated, the
                    // database is not called.
                    if (toStore.Count > 0)
                        SqliteAccessService.LogEvents.AddRange(toStore);
                }
            }
            catch (Exception e)
            {
                // Any other failure, from the reader or the database, ends the whole read; entries
                // already translated but not yet added are not stored.
                Logger.Error(e);
                NotificationService.ShowError(Resources.MessageReadFail + ": " + e.Message, true);
            }
            // Reloading runs after success and failure alike, so the grid shows what the database
            // now holds.
            LoadItems();
        }

        private void LoadItems()
        {
            // Replacing the collection goes through SetProperty, which notifies the view once.
            Items = new ObservableCollection<LogEventModel>(SqliteAccessService.LogEvents.GetAllByDeviceId(DeviceId));
        }

        private void SaveGridToExcel()
        {
            try
            {
                var device = ModbusService.ConnectedDevice.Device;
                // Exports what is shown, that is, the stored entries as of the last load, not a
                // fresh read.
                var table = ToDataTable(Items);
                new ExcelFileCreatorV1(table, table, device.Name, device.DisplaySerialNumber);
            }
            catch (Exception ex)
            {
                NotificationService.ShowError(ex.Message, true);
            }
        }

        /// <summary>
        /// The list form of the export (ExcelFileCreatorV1 sorts by its "Дата" column), one row per
        /// stored entry; "Сохранено" is when the entry was read into the database.
        /// </summary>
        internal static DataTable ToDataTable(IEnumerable<LogEventModel> items)
        {
            var table = new DataTable();
            table.Columns.Add("Индекс записи");
            table.Columns.Add("Сохранено");
            // Only this column is typed, so it sorts by time; the untyped columns hold text.
            table.Columns.Add("Дата", typeof(DateTime));
            table.Columns.Add("Критичность");
            table.Columns.Add("Направление");
            table.Columns.Add("Источник");
            table.Columns.Add("Сообщение");
            table.Columns.Add("CRC");
            foreach (var item in items)
            {
                // Values follow the column order above. Created and EntryDate are converted to
                // local time, and an entry whose severity, direction, source or message is not
                // loaded gets null in that cell instead of throwing.
                table.Rows.Add(item.EntryMemoryIndex, item.Created.LocalDateTime, item.EntryDate.LocalDateTime,
                    item.EventSeverity?.Description, item.EventDirection?.Description, item.EventSource?.Description,
                    item.EventMessage?.Description, "");
            }
            return table;
        }
    }
}
