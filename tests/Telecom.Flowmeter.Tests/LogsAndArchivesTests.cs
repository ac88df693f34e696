/*
 * Reads the change log, the event log and the day archive from the device of ModbusDeviceFixture
 * through the application's readers and view models, and checks what they store in SQLite, show
 * and export. LogsAndArchivesFixture seeds register types, codes, profiles and permissions for one
 * firmware. It lays every register block out on the device from address 600 and keeps each
 * address, so tests set and read registers by code. Each test instance builds the container from
 * ConnectingModulesTests.AppContainer, points the service locator at it and connects as the
 * operator. RingReader drives DeviceReader without a device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommonServiceLocator;
using DocumentFormat.OpenXml.Packaging;
using NLog;
using Prism.Events;
using Prism.Unity;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.AlgorithmHistoryData;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.Modules.Archives;
using Telecom.Flowmeter.Modules.Archives.Models;
using Telecom.Flowmeter.Modules.Archives.Reader.Impl;
using Telecom.Flowmeter.Modules.ChangeLogRegister.Services;
using Telecom.Flowmeter.Modules.ChangeLogRegister.ViewModels;
using Telecom.Flowmeter.Modules.ChangeLogRegister.Writer;
using Telecom.Flowmeter.Modules.Archives.ViewModels;
using Telecom.Flowmeter.Modules.EventLog.ViewModels;
using System.Data;
using System.Data.Entity;
using Telecom.Flowmeter.Modules.EventLog.Services;
using Telecom.Flowmeter.Modules.Reports.Reader;
using Telecom.Flowmeter.Services.HistoryData;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Settings;
using Unity;
using Xunit;
using ArchiveType = Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType;
using ChangeLogResources = Telecom.Flowmeter.Modules.ChangeLogRegister.Properties.Resources;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The device of <see cref="ModbusDeviceFixture"/> plus the registers of the change log, the
    /// event log and the Coriolis day archive, each block laid out in the order its reader reads
    /// it in one request.
    /// </summary>
    public sealed class LogsAndArchivesFixture : IDisposable
    {
        /// <summary>
        /// Maps each CLR type of a register to the RegisterTypeId its profile gets. The constructor
        /// adds rows only for ids 3, 5, 7 and 8, so profiles of ushort and uint use ids 1 and 2 as
        /// they already stand in the database.
        /// </summary>
        private static readonly Dictionary<Type, int> TypeIds = new Dictionary<Type, int>
        {
            { typeof(ushort), 1 }, { typeof(uint), 2 }, { typeof(float), 3 }, { typeof(double), 5 }, { typeof(string), 7 }, { typeof(ulong), 8 },
        };

        /// <summary>
        /// Everything is written through one context and saved once at the end, so the profiles,
        /// codes and permissions appear together or not at all.
        /// </summary>
        public LogsAndArchivesFixture()
        {
            // Created here rather than injected, so this fixture owns the device fixture and
            // disposes it in Dispose.
            Modbus = new ModbusDeviceFixture();
            // Opens its own data-access context instead of the device fixture's service, so the
            // rows below go straight to the database the connection later reads.
            using (var db = new SqliteDataAccessService())
            {
                // Register type rows for float, double, string and ulong, keyed by the ids TypeIds
                // gives those types.
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 3, Code = typeof(float).FullName });
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 5, Code = typeof(double).FullName });
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 7, Code = typeof(string).FullName });
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 8, Code = typeof(ulong).FullName });
                // The operator (code 7 on the device) is a user of the connected device's type.
                db.Users.Include(u => u.DeviceTypes).Single(u => u.Id == SqliteDatabaseFixture.Operator).DeviceTypes.Add(db.DeviceTypes.Find((int)DeviceTypeEnum.Splitter));
                // The event the device logs below; severity, source and direction 1 are in the database already.
                db.EventMessages.Add(new EventMessageEntity { Id = 2, FirmWareId = ModbusDeviceFixture.FirmWareId, Code = 2003, Name = "E2003", Description = "Питание", DescriptionEn = "Power" });
                // Profile and permission ids start at 4000 and grow by one per register.
                var id = 4000;
                // First address of the laid-out blocks; each register follows the previous one
                // with no gap.
                ushort address = 600;
                // The order of this list is the order of the registers on the device, so a reader
                // that fetches a whole block in one request finds its fields where it expects
                // them.
                foreach (var (code, type) in new[]
                {
                    (RegisterCodeEnum.SolverStatus, typeof(ulong)), (RegisterCodeEnum.EventLogConfig, typeof(ushort)),
                    (RegisterCodeEnum.DeviceName, typeof(string)),
                    // Change log: session, index to read, current index, then the entry block.
                    (RegisterCodeEnum.EventLogRegLock, typeof(ushort)), (RegisterCodeEnum.EventLogRegIndexToRead, typeof(ushort)),
                    (RegisterCodeEnum.EventLogRegCurrentIndex, typeof(ushort)),
                    (RegisterCodeEnum.JournalRegIndex, typeof(ushort)), (RegisterCodeEnum.JournalRegRelativeNum, typeof(ushort)),
                    (RegisterCodeEnum.JournalRegDate, typeof(uint)), (RegisterCodeEnum.JournalRegRegisterNumber, typeof(ushort)),
                    (RegisterCodeEnum.JournalRegOldData, typeof(uint)), (RegisterCodeEnum.JournalRegNewData, typeof(uint)),
                    (RegisterCodeEnum.JournalRegUserLogin, typeof(ushort)),
                    // Event log.
                    (RegisterCodeEnum.EventLogLock, typeof(ushort)), (RegisterCodeEnum.EventLogIndexToRead, typeof(ushort)),
                    (RegisterCodeEnum.EventLogCurrentIndex, typeof(ushort)),
                    (RegisterCodeEnum.DeviceEventIndex, typeof(ushort)), (RegisterCodeEnum.DeviceEventRelativeNum, typeof(ushort)),
                    (RegisterCodeEnum.DeviceEventDate, typeof(uint)), (RegisterCodeEnum.DeviceEventSeverity, typeof(ushort)),
                    (RegisterCodeEnum.DeviceEventMessage, typeof(ushort)), (RegisterCodeEnum.DeviceEventSource, typeof(ushort)),
                    (RegisterCodeEnum.DeviceEventDirection, typeof(ushort)),
                    // Archives: session, type and index to read, the day index, then the record block.
                    (RegisterCodeEnum.ArchiveLock, typeof(ushort)), (RegisterCodeEnum.ArchiveTypeToRead, typeof(ushort)),
                    (RegisterCodeEnum.ArchiveIndexToRead, typeof(ushort)), (RegisterCodeEnum.ArchiveConfig, typeof(ushort)),
                    (RegisterCodeEnum.Interval, typeof(uint)), (RegisterCodeEnum.ArchiveCurrentIndexDay, typeof(ushort)),
                    (RegisterCodeEnum.StartToRead, typeof(ushort)), (RegisterCodeEnum.ArchiveCoriolisDeviceIndex, typeof(ushort)),
                    (RegisterCodeEnum.ArchiveCoriolisTemperature, typeof(float)), (RegisterCodeEnum.ArchiveCoriolisMass, typeof(double)),
                    (RegisterCodeEnum.StopToReadCoriolis, typeof(ushort)),
                })
                {
                    // Registers a value spans: 4 for double and ulong, 1 for ushort, 2 for uint,
                    // float and string. Starting at 600, SolverStatus (ulong) takes 600 to 603,
                    // EventLogConfig (ushort) takes 604, DeviceName (string) 605 and 606, so
                    // EventLogRegLock lands on 607.
                    var points = type == typeof(double) || type == typeof(ulong) ? 4 : type == typeof(ushort) ? 1 : 2;
                    // The RegisterCodes row uses the enum value as its id, and the profile points
                    // to it through RegisterCodeId.
                    db.RegisterCodes.Add(new RegisterCodeEntity { Id = (int)code, Code = code.ToString() });
                    // Each profile gets one permission row with the same id, giving the operator
                    // read and write on it.
                    db.RegisterProfiles.Add(new RegisterProfileEntity
                    {
                        Id = id, FirmWareId = ModbusDeviceFixture.FirmWareId, RegisterTypeId = TypeIds[type], RegisterCategoryId = 1,
                        Name = code.ToString(), Address = address, NumberOfPoint = points, RegisterCodeId = (int)code,
                        Permissions = new List<PermissionProfileEntity>
                        {
                            new PermissionProfileEntity { Id = id, UserId = SqliteDatabaseFixture.Operator, Read = true, Write = true }
                        }
                    });
                    // Zeroes the register's span on the device, so a block reads as zeros until a
                    // test sets it.
                    Modbus.Device.SetHoldingRegisters(address, new ushort[points]);
                    // Kept for Set and Get, which look registers up by code rather than by
                    // address.
                    Addresses[code] = address;
                    // Moves past this register's span, so the next register starts right after it.
                    address += (ushort)points;
                    id++;
                }
                // Saves the rows added above in one call.
                db.SaveChanges();
            }
        }

        /// <summary>
        /// The device and its database, shared by every test in the class.
        /// </summary>
        public ModbusDeviceFixture Modbus { get; }

        /// <summary>
        /// Address of each register code on the device, filled in the constructor in the order
        /// above.
        /// </summary>
        public Dictionary<RegisterCodeEnum, ushort> Addresses { get; } = new Dictionary<RegisterCodeEnum, ushort>();

        /// <summary>
        /// Writes the ushort values into consecutive registers from the code's address.
        /// </summary>
        public void Set(RegisterCodeEnum code, params ushort[] values) => Modbus.Device.SetHoldingRegisters(Addresses[code], values);

        /// <summary>
        /// Writes raw bytes, such as BitConverter's output for a uint, float or double, after
        /// turning them into registers with the Convert extension.
        /// </summary>
        public void Set(RegisterCodeEnum code, byte[] value) => Modbus.Device.SetHoldingRegisters(Addresses[code], value.Convert());

        /// <summary>
        /// Reads only the first register at the code's address, enough for the one-register lock,
        /// index and type fields the tests check.
        /// </summary>
        public ushort Get(RegisterCodeEnum code) => Modbus.Device.GetHoldingRegisters(Addresses[code], 1)[0];

        /// <summary>
        /// Releasing the device fixture is all this fixture has to dispose.
        /// </summary>
        public void Dispose() => Modbus.Dispose();
    }

    /// <summary>
    /// Parallel runs are off because every test here writes the same device registers and sets
    /// process-wide state: Thread.CurrentPrincipal, the service locator and a static field of
    /// ModbusEx.
    /// </summary>
    [CollectionDefinition(nameof(LogsAndArchivesCollection), DisableParallelization = true)]
    public class LogsAndArchivesCollection
    {
    }

    /// <summary>
    /// Jobs of the archives (Modules.Archives), event log (Modules.EventLog) and change log (Modules.ChangeLogRegister) modules over the services as
    /// App registers them, connected to the device stand-in. Their screens (view models holding
    /// DataGrids, save dialogs) need PresentationFramework, so the readers they drive and the
    /// archive export are run here.
    /// </summary>
    [Collection(nameof(LogsAndArchivesCollection))]
    public class LogsAndArchivesTests : IClassFixture<LogsAndArchivesFixture>, IDisposable
    {
        // 14.12.2026 08:30:15 in the device's packed date (year - 2000, month, day, hour, minute, second).
        private const uint PackedDate = 26u | 12u << 6 | 14u << 10 | 8u << 15 | 30u << 20 | 15u << 26;

        /// <summary>
        /// The same fixture instance for every test in the class, so register values one test
        /// leaves behind are seen by later tests unless they set them again.
        /// </summary>
        private readonly LogsAndArchivesFixture _fixture;
        /// <summary>
        /// A fresh application container per test, so each test gets its own connection and
        /// services.
        /// </summary>
        private readonly IUnityContainer _container;
        /// <summary>
        /// The connection resolved from this test's container; Dispose closes it.
        /// </summary>
        private readonly IModbus _modbus;

        /// <summary>
        /// Each test starts connected: the principal comes first because the connection and its
        /// permission checks run on this thread.
        /// </summary>
        public LogsAndArchivesTests(LogsAndArchivesFixture fixture)
        {
            _fixture = fixture;
            // Makes the device fixture's principal the current principal of this thread.
            Thread.CurrentPrincipal = fixture.Modbus.Principal;
            _container = ConnectingModulesTests.AppContainer();
            // Code that asks the service locator for services receives them from this test's
            // container.
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocatorAdapter(_container));
            // Clears the static _ModbusService field of ModbusEx through reflection, so no value
            // set by an earlier test's container stays in it.
            typeof(ModbusEx).GetField("_ModbusService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // Resolved after the locator and the static field are set, so the service and the code
            // that resolves through them use this container.
            _modbus = _container.Resolve<IModbus>();
            var sqlite = fixture.Modbus.Database.Service;
            // The Splitter type is the one the fixture added to the operator's device types, so
            // the operator may connect to it.
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            // Connects with the fixture's settings and the operator's identity; the Result call
            // blocks because a constructor cannot await.
            var state = _modbus.ConnectDeviceAsync(fixture.Modbus.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret")).Result;
            // The inner exception's message, when there is one, becomes the failure text.
            Assert.True(state.Result, state.InnerException?.Message);
        }

        /// <summary>
        /// Disconnects only while a connection is still open, then disposes the service in every
        /// case.
        /// </summary>
        public void Dispose()
        {
            // Checked first, so a test that has already dropped the link does not disconnect
            // again.
            if (_modbus.IsConnected)
                _modbus.DisconnectDeviceAsync().Wait();
            // Releases the service after the link is closed.
            _modbus.Dispose();
        }

        /// <summary>
        /// One change-log entry set on the device is read through the view model, stored with its
        /// register and user, and tabled the way the PDF export tables it.
        /// </summary>
        [Fact]
        public async Task ChangeLog_EntryIsReadIntoTheDatabaseAndTabledForThePdf()
        {
            // Current index 1 and entry index 1 make exactly one entry, and the entry block holds
            // that entry.
            _fixture.Set(RegisterCodeEnum.EventLogRegCurrentIndex, 1);
            _fixture.Set(RegisterCodeEnum.JournalRegIndex, 1);
            // PackedDate fills 32 bits: 6 for the year, 4 for the month, 5 each for day and hour,
            // 6 each for minute and second.
            _fixture.Set(RegisterCodeEnum.JournalRegDate, BitConverter.GetBytes(PackedDate));
            // The changed register is the data register of the device fixture, so the stored entry
            // is linked to its profile.
            _fixture.Set(RegisterCodeEnum.JournalRegRegisterNumber, ModbusDeviceFixture.DataAddress);
            // Old and new values are written as uint bytes over the two registers of each field.
            _fixture.Set(RegisterCodeEnum.JournalRegOldData, BitConverter.GetBytes(5u));
            _fixture.Set(RegisterCodeEnum.JournalRegNewData, BitConverter.GetBytes(9u));
            // User code 7 is the operator's code on the device.
            _fixture.Set(RegisterCodeEnum.JournalRegUserLogin, 7);
            // Resolved from the container so it gets the same connection and database as the test.
            var viewModel = _container.Resolve<ChangeLogRegisterViewModel>();

            // Awaited, so the entry is read and stored before the assertions run.
            await viewModel.ReadAsync();

            // Stored with the register and the user the device names, and shown from the database.
            var entry = Assert.Single(viewModel.Items);
            // The packed date comes back as the same local date and time, to the second.
            Assert.Equal(new DateTime(2026, 12, 14, 8, 30, 15), entry.EntryDate.DateTime);
            // The register number in the entry is resolved to the profile at that address.
            Assert.Equal(ModbusDeviceFixture.DataAddress, entry.RegisterProfile.Address);
            // The device's user code is resolved to the seeded operator.
            Assert.Equal("operator", entry.User.Login);
            // The uint values 5 and 9 come back as the ushort values the entry shows.
            Assert.Equal((ushort)5, entry.DisplayOldValue);
            Assert.Equal((ushort)9, entry.DisplayNewValue);
            // The session was opened and entry 1 selected on the device.
            Assert.Equal(1, _fixture.Get(RegisterCodeEnum.EventLogRegLock));
            // The reader wrote 1 into the lock register to open the session and 1 into the index
            // register to select the entry.
            Assert.Equal(1, _fixture.Get(RegisterCodeEnum.EventLogRegIndexToRead));

            // The PDF's table, sorted as PdfFileCreator sorts it (its save dialog and the file
            // need PresentationFramework).
            var view = PdfFileCreator.ToDataTable(viewModel.Items).DefaultView;
            // The sort is by the localized Date column, descending.
            view.Sort = $"{ChangeLogResources.Date} DESC";
            // The single row proves the one entry reached the table.
            var row = view.ToTable().Rows.Cast<DataRow>().Single();
            // The register name column holds the profile's name.
            Assert.Equal("R100", row[ChangeLogResources.ParamRegisterName]);
            // New values are tabled as text.
            Assert.Equal("9", row[ChangeLogResources.ParamNewValue]);
        }

        /// <summary>
        /// An entry whose stored index differs from the one selected is refused, and selecting past
        /// the memory size throws.
        /// </summary>
        [Fact]
        public async Task ChangeLog_EntryOfAnotherIndexIsRejected()
        {
            _fixture.Set(RegisterCodeEnum.EventLogRegCurrentIndex, 1);
            // The entry block claims index 3 while current index 1 means entry 1 is the one
            // selected.
            _fixture.Set(RegisterCodeEnum.JournalRegIndex, 3);
            _fixture.Set(RegisterCodeEnum.JournalRegDate, BitConverter.GetBytes(PackedDate));
            // The reader is resolved from the container, so it uses this test's connection.
            using (var reader = _container.Resolve<Rentera100ChangeLogRegisterReader>())
            {
                // The context must be set up before reading or selecting entries.
                Assert.True(await reader.InitContext());
                // Reading all entries fails on the index mismatch; any exception type is accepted.
                await Assert.ThrowsAnyAsync<Exception>(() => new DeviceReader(reader).ReadAll(null, new CancellationTokenSource()));
                // One past MaxCountEntries is outside the memory and throws before the device is
                // asked.
                await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => reader.SelectEntry(reader.MaxCountEntries + 1));
            }
        }

        /// <summary>
        /// An entry whose user code is unknown is left out of the list and reported through the
        /// notification service.
        /// </summary>
        [Fact]
        public async Task ChangeLog_EntryOfAnUnknownUserIsReportedAndNotStored()
        {
            _fixture.Set(RegisterCodeEnum.EventLogRegCurrentIndex, 1);
            _fixture.Set(RegisterCodeEnum.JournalRegIndex, 1);
            _fixture.Set(RegisterCodeEnum.JournalRegDate, BitConverter.GetBytes(PackedDate));
            _fixture.Set(RegisterCodeEnum.JournalRegRegisterNumber, ModbusDeviceFixture.DataAddress);
            // No seeded user has code 99.
            _fixture.Set(RegisterCodeEnum.JournalRegUserLogin, 99);
            var viewModel = _container.Resolve<ChangeLogRegisterViewModel>();

            // Awaited, so the notification is raised before the checks.
            await viewModel.ReadAsync();

            // Checks only that no entry with raw user 99 is listed, so entries from earlier tests
            // may remain.
            Assert.DoesNotContain(viewModel.Items, a => a.RawUser == 99);
            // The message is the localized user-not-found text of the change-log module.
            Assert.Contains(_container.Resolve<INotificationService>().Messages, m => m.Message == ChangeLogResources.MessageChangeLogErrorUserNotFound);
        }

        /// <summary>
        /// One event-log entry is read through the view model, stored with its message and lookups,
        /// and tabled as the Excel export tables it.
        /// </summary>
        [Fact]
        public async Task EventLog_EntryIsReadIntoTheDatabaseAndTabledForExcel()
        {
            // Event log configuration is set to 1 for this read.
            _fixture.Set(RegisterCodeEnum.EventLogConfig, 1);
            _fixture.Set(RegisterCodeEnum.EventLogCurrentIndex, 1);
            _fixture.Set(RegisterCodeEnum.DeviceEventIndex, 1);
            _fixture.Set(RegisterCodeEnum.DeviceEventDate, BitConverter.GetBytes(PackedDate));
            // Information, measurer, incoming on the device (0, 10, 1).
            _fixture.Set(RegisterCodeEnum.DeviceEventSeverity, 0);
            // Code 2003 matches the event message the fixture seeded for this firmware, so the
            // entry links to that row.
            _fixture.Set(RegisterCodeEnum.DeviceEventMessage, 2003);
            _fixture.Set(RegisterCodeEnum.DeviceEventSource, 10);
            _fixture.Set(RegisterCodeEnum.DeviceEventDirection, 1);
            // Resolved from the container, so it shares this test's connection and database.
            var viewModel = _container.Resolve<EventLogViewModel>();

            // Awaited, so the entry is stored and listed before the assertions.
            await viewModel.ReadAsync();

            var entry = Assert.Single(viewModel.Items);
            // The packed date of the event is decoded like the change-log date.
            Assert.Equal(new DateTime(2026, 12, 14, 8, 30, 15), entry.EntryDate.DateTime);
            // The English description of the seeded message is the one shown.
            Assert.Equal("Power", entry.EventMessage.Description);
            // The raw severity, source and direction values are stored as the ids of the matching
            // enum members.
            Assert.Equal((int)EventSeverityEnum.Information, entry.EventSeverityId);
            Assert.Equal((int)EventSourceEnum.Measurer, entry.EventSourceId);
            Assert.Equal((int)EventDirectionEnum.Incoming, entry.EventDirectionId);
            // The reader opened the event log session by writing 1 to its lock register.
            Assert.Equal(1, _fixture.Get(RegisterCodeEnum.EventLogLock));

            // The rows ExcelFileCreatorV1 writes (its save dialog needs PresentationFramework).
            var row = EventLogViewModel.ToDataTable(viewModel.Items).Rows.Cast<DataRow>().Single();
            // The message column holds the English description.
            Assert.Equal("Power", row["Сообщение"]);
            // The source column holds the text Device for source 10.
            Assert.Equal("Device", row["Источник"]);
        }

        /// <summary>
        /// Two day records are read from the device through the view model and then exported to a
        /// spreadsheet.
        /// </summary>
        [Fact]
        public async Task Archive_DayRecordsAreReadFromTheDeviceAndExported()
        {
            // The lock is released first because an earlier test may leave it held.
            _fixture.Set(RegisterCodeEnum.ArchiveLock, 0);
            // Bit 2 of the archive configuration makes the day archive cyclic: records 1..index are read.
            _fixture.Set(RegisterCodeEnum.ArchiveConfig, 0x04);
            // Day index 2 with the cyclic bit gives a record count of 2.
            _fixture.Set(RegisterCodeEnum.ArchiveCurrentIndexDay, 2);
            // The record block holds one set of values, so every record read returns the same
            // values.
            _fixture.Set(RegisterCodeEnum.ArchiveCoriolisDeviceIndex, 42);
            _fixture.Set(RegisterCodeEnum.ArchiveCoriolisTemperature, BitConverter.GetBytes(21.5f));
            _fixture.Set(RegisterCodeEnum.ArchiveCoriolisMass, BitConverter.GetBytes(1234.5));
            // As the module's factory for the Coriolis day view builds it.
            var viewModel = new LiquidCoriolisViewModel(_container, ArchiveType.Day);
            // The view model is disposed even when an assertion fails.
            try
            {
                // The view model reads the record count on its own, so the test polls until it
                // reads 2 before starting the read.
                await WaitFor(() => viewModel.CountRecord == 2);
                // The command returns before the records arrive, so the test polls again below.
                viewModel.ReadCommand.Execute();
                await WaitFor(() => viewModel.RecordArchive.Count == 2);

                // Every record carries the device index, temperature and mass written to the
                // record block.
                Assert.All(viewModel.RecordArchive, r => Assert.Equal(((ushort)42, 21.5f, 1234.5), (r.DeviceIndex, r.Temperature, r.MassPos)));
                // The reader took the archive session by writing 1 to the lock register.
                Assert.Equal(1, _fixture.Get(RegisterCodeEnum.ArchiveLock));
                // The archive type register now holds the day archive's value.
                Assert.Equal((ushort)ArchiveType.Day, _fixture.Get(RegisterCodeEnum.ArchiveTypeToRead));
                // The last record selected was index 2, the end of the cyclic range 1..2.
                Assert.Equal(2, _fixture.Get(RegisterCodeEnum.ArchiveIndexToRead));

                // The export as ExportExecute writes it into the file its save dialog opens.
                using (var stream = new MemoryStream())
                {
                    // The builder gets the same type and old-archive flag as the view model, and
                    // the records read.
                    new BuilderExcel<LiquidCoriolisRecordDto>(ArchiveType.Day, viewModel.IsOldArchive, "0001", "Coriolis").CreateReport(stream, viewModel.RecordArchive.ToArray(), "Archive");
                    // Rewound so the spreadsheet reader starts at the beginning of the written
                    // package.
                    stream.Position = 0;
                    // Opened read-only from memory, so no file is needed.
                    using (var document = SpreadsheetDocument.Open(stream, false))
                    {
                        // The only worksheet's text must contain the values read.
                        var text = document.WorkbookPart.WorksheetParts.Single().Worksheet.InnerText;
                        Assert.Contains("21.5", text);
                        Assert.Contains("1234.5", text);
                    }
                }
            }
            finally
            {
                viewModel.Dispose();
            }
        }

        /// <summary>
        /// A record's measure time is written to the spreadsheet as a time of day.
        /// </summary>
        [Fact]
        public void Archive_ExportWritesAMeasureTimeOfTenMinutes()
        {
            // 600 s is 6,000,000,000 ticks, more than a uint holds.
            var record = new GasPitotRecordDto { MeasureTime = 600, Temperature = 20.5f };
            // Written to memory and read back, with no file.
            using (var stream = new MemoryStream())
            {
                // 600 seconds is ten minutes, so the cell must read 00:10:00.
                new BuilderExcel<GasPitotRecordDto>(ArchiveType.Day, false, "0001", "Pitot").CreateReport(stream, new[] { record }, "Archive");
                stream.Position = 0;
                using (var document = SpreadsheetDocument.Open(stream, false))
                {
                    // The time must appear in the worksheet's text.
                    Assert.Contains("00:10:00", document.WorkbookPart.WorksheetParts.Single().Worksheet.InnerText);
                }
            }
        }

        /// <summary>
        /// The report block read from the device's report file is split into its named fields.
        /// </summary>
        [Fact]
        public async Task GeneralInfo_ReportBlockIsReadFromTheReportFile()
        {
            // As GeneralInfoViewModel builds its reader (the view model itself, its tables and the
            // PDF of its StackPanel need PresentationFramework).
            var reader = new DataReader(_modbus, _container.Resolve<INotificationService>());
            // A device without the report file: the read fails, and the screen shows empty tables.
            await Assert.ThrowsAsync<InvalidOperationException>(() => reader.ReadReportFromDevice());

            // The report file as the saving settings screen writes it: name, serial numbers,
            // company, address, city, country, then the ray configuration and each ray's sensors.
            var block = new byte[reader.LenghtReport * 2];
            // Text fields use the platform default encoding; name at byte 0, company at 22,
            // country at 322.
            System.Text.Encoding.Default.GetBytes("FM-1").CopyTo(block, 0);
            // The two serial numbers are uints at bytes 10 and 14.
            BitConverter.GetBytes(1234u).CopyTo(block, 10);
            BitConverter.GetBytes(55u).CopyTo(block, 14);
            System.Text.Encoding.Default.GetBytes("ACME").CopyTo(block, 22);
            System.Text.Encoding.Default.GetBytes("Norway").CopyTo(block, 322);
            // Byte 446 holds the ray configuration, and data[446] is checked below.
            block[446] = 1;
            // The two serials of ray 1 are uints at bytes 468 and 472.
            BitConverter.GetBytes(111u).CopyTo(block, 234 * 2);
            BitConverter.GetBytes(222u).CopyTo(block, 234 * 2 + 4);
            // Two bytes a register, the first one high, as the saving settings screen packs them.
            _fixture.Modbus.Device.SetFileRecords(40000, 0, Enumerable.Range(0, block.Length / 2).Select(i => (ushort)(block[2 * i] << 8 | block[2 * i + 1])).ToArray());

            // The read gives back the bytes in their original order: data[446] returns as 1.
            var data = await reader.ReadReportFromDevice();
            // CreateDictionary turns the fixed offsets into named text fields.
            var fields = reader.CreateDictionary(data);

            // The raw block keeps the byte at its offset.
            Assert.Equal(1, data[446]);
            // Text fields come back as written, uints as their decimal text.
            Assert.Equal(("FM-1", "1234", "55", "ACME", "Norway"), (fields["IdName"], fields["Serial"], fields["SerialBOI"], fields["Company"], fields["Country"]));
            // The ray configuration and ray 1's two serials, each as decimal text.
            Assert.Equal(("1", "111", "222"), (fields["ConfigRays"], fields["Ray1Serial1A"], fields["Ray1Serial1B"]));
        }

        /// <summary>
        /// Polls the condition up to 100 times, 50 ms apart, about five seconds, then asserts it
        /// once more, so a timeout fails the test instead of letting it pass.
        /// </summary>
        private static async Task WaitFor(Func<bool> condition)
        {
            // Stops early as soon as the condition holds.
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(50);
            // Checked once more after the loop, so a condition still false fails here.
            Assert.True(condition());
        }

        /// <summary>
        /// While another client holds the archive session, the reader throws and does not select an
        /// archive type.
        /// </summary>
        [Fact]
        public async Task Archive_HeldSessionIsNotEntered()
        {
            // Another client holds the archive session.
            _fixture.Set(RegisterCodeEnum.ArchiveLock, 1);
            // Type 0 is the value checked at the end; the reader must leave it unchanged.
            _fixture.Set(RegisterCodeEnum.ArchiveTypeToRead, 0);
            // Built directly on this test's connection, as the day reader.
            using (var reader = new LiquidCoriolisReader(_modbus, ArchiveType.Day))
            {
                // Reading records throws InvalidOperationException when the lock is already held.
                await Assert.ThrowsAsync<InvalidOperationException>(() => reader.ReadRecordArchiveAsync(new Progress<int>(), CancellationToken.None));
            }
            // The type register is still 0, so the reader wrote no selection.
            Assert.Equal(0, _fixture.Get(RegisterCodeEnum.ArchiveTypeToRead));
        }

        /// <summary>
        /// The custom archive's overflow bit must not be read as a CRC error by the consist or
        /// shift readers.
        /// </summary>
        [Fact]
        public async Task Archive_CustomOverflowIsNoCrcErrorOfTheConsistOrShiftArchive()
        {
            // Bit 17 of the solver status alone: the custom archive has overflowed, no archive has a CRC error.
            _fixture.Set(RegisterCodeEnum.SolverStatus, BitConverter.GetBytes(0x20000UL));
            // All three readers share this test's connection.
            using (var gasConsist = new GasUltraSonicReader(_modbus, ArchiveType.Consist))
            using (var liquidConsist = new LiquidUltraSonicReader(_modbus, ArchiveType.Consist))
            using (var liquidShift = new LiquidUltraSonicReader(_modbus, ArchiveType.Shift))
            {
                // Each of the three readers reports no CRC error for this status.
                Assert.False(await gasConsist.GetStatusBitCrcErrorAsync());
                Assert.False(await liquidConsist.GetStatusBitCrcErrorAsync());
                Assert.False(await liquidShift.GetStatusBitCrcErrorAsync());
            }
            // The status is cleared again, since the fixture's registers are shared with later
            // tests.
            _fixture.Set(RegisterCodeEnum.SolverStatus, BitConverter.GetBytes(0UL));
        }

        /// <summary>
        /// DeviceReader reads an overflowed cyclic memory from the slot after the newest to the
        /// newest.
        /// </summary>
        [Fact]
        public async Task HistoryReader_OverflowedRing_IsReadOldestFirst()
        {
            // Five slots, written round past the end: the newest entry sits in slot 2, the oldest in slot 3.
            var ring = new RingReader(5, 2);

            // A null first argument and a fresh token source are enough for this reader.
            var entries = await new DeviceReader(ring).ReadAll(null, new CancellationTokenSource());

            // Slots are numbered from 1: the read starts at 3 and wraps after 5.
            Assert.Equal(new[] { 3, 4, 5, 1, 2 }, entries.Select(e => (int)e.EntryMemoryIndex));
        }

        /// <summary>A cyclic history memory that has overflowed, read slot by slot.</summary>
        private sealed class RingReader : IIndexedHistoryReader
        {
            /// <summary>
            /// The slot reported as current.
            /// </summary>
            private readonly int _current;

            /// <summary>
            /// Slots sets the memory size; current is the index reported as the newest.
            /// </summary>
            public RingReader(int slots, int current)
            {
                // MaxCountEntries bounds the indexes DeviceReader walks.
                MaxCountEntries = slots;
                _current = current;
            }

            public int MaxCountEntries { get; }
            /// <summary>
            /// Always cyclic, so the overflow flag decides whether the read wraps.
            /// </summary>
            public bool IsCyclicMode => true;
            public Task<bool> OpenSession() => Task.FromResult(true);
            public Task<int> ReadCurrentIndex() => Task.FromResult(_current);
            /// <summary>
            /// Always overflowed, so every slot holds an entry.
            /// </summary>
            public Task<bool> ReadOverflowFlag() => Task.FromResult(true);
            /// <summary>
            /// Every selection succeeds; only the order of ReadEntry calls is checked.
            /// </summary>
            public Task<bool> SelectEntry(int index) => Task.FromResult(true);
            /// <summary>
            /// The entry records only the index it was read from, which is what the test compares.
            /// </summary>
            public Task<IndexedHistoryEntryValueObject> ReadEntry(int index) =>
                Task.FromResult<IndexedHistoryEntryValueObject>(new Entry { EntryMemoryIndex = (ushort)index });
            /// <summary>
            /// The progress callbacks do nothing.
            /// </summary>
            public void OnInit(CancellationTokenSource cancellationTokenSource) { }
            public void OnStepChanged(int progress) { }
            public void OnFinished(bool isCancelled) { }
        }

        /// <summary>
        /// Compared only by memory index.
        /// </summary>
        private sealed class Entry : IndexedHistoryEntryValueObject
        {
            /// <summary>
            /// Equality rests on EntryMemoryIndex alone.
            /// </summary>
            protected override IEnumerable<object> GetEqualityComponents()
            {
                yield return EntryMemoryIndex;
            }
        }
    }
}
