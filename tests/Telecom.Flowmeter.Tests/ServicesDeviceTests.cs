/*
 * Runs the data-writing and diagnostic-session services, built as the application registers them,
 * against the device of ModbusDeviceFixture. Each test builds its own Unity container, connects it
 * as the operator and disconnects and disposes it in a finally block. Data-writing tests go
 * through WithWritingAsync, which seeds the writing lookups once, collects every status the
 * service reports into a blocking queue and hands the body the service, the queue, the connection
 * and the database. Stored frames are read back with the export's own serialization binder. The
 * diagnostic-session tests record a session through its view model and play it back, and parse
 * session XML directly.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Events;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.AllDevices.Models;
using Telecom.Flowmeter.Modules.AllDevices.UserControls;
using Telecom.Flowmeter.Modules.AllDevices.ViewModels;
using Telecom.Flowmeter.Services.DeviceDataWriting;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.DiagnosticSession;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Units;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Settings;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The services of Services.DeviceDataWriting and Services.DiagnosticSession as App.RegisterTypes registers them, sharing the
    /// ModbusService that is connected to the device stand-in (see <see cref="ModbusDeviceFixture"/>).
    /// </summary>
    public class ServicesDeviceTests : IClassFixture<ModbusDeviceFixture>
    {
        /// <summary>
        /// The device fixture shared by every test in the class.
        /// </summary>
        private readonly ModbusDeviceFixture _fixture;

        /// <summary>
        /// Sets the fixture's principal on the test thread, so connections and permission checks
        /// run as that principal.
        /// </summary>
        public ServicesDeviceTests(ModbusDeviceFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Principal;
        }

        /// <summary>
        /// Every call builds a new container, so each test gets its own singletons and its own
        /// connection.
        /// </summary>
        private static IUnityContainer Container()
        {
            var container = new UnityContainer();
            // The logger is one shared instance.
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<INotificationService, NotificationService>();
            // The connection that every other service in this container resolves.
            container.RegisterSingleton<IModbus, ModbusService>();
            container.RegisterSingleton<IDiagnosticDeviceService, DiagnosticDeviceService>();
            container.RegisterSingleton<IUnitsService, UnitsService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            // The data-writing and session services come last.
            container.RegisterSingleton<IDeviceDataWritingService, DeviceDataWritingService>();
            container.RegisterSingleton<IDiagnosticSessionService, DiagnosticSessionService>();
            return container;
        }

        /// <summary>
        /// Connects as the operator to the Splitter device type with the fixture's settings; a
        /// failed connection fails the test with the inner exception's message.
        /// </summary>
        private async Task<IModbus> ConnectAsync(IUnityContainer container)
        {
            var modbus = container.Resolve<IModbus>();
            var sqlite = container.Resolve<ISqliteAccessService>();
            // Single throws unless exactly one Splitter device type is stored.
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            // The identity callback ignores its argument and always answers with the operator's
            // identity.
            var state = await modbus.ConnectDeviceAsync(_fixture.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
            return modbus;
        }

        /// <summary>
        /// Disconnects first, then releases the service.
        /// </summary>
        private static async Task DisconnectAsync(IModbus modbus)
        {
            await modbus.DisconnectDeviceAsync();
            modbus.Dispose();
        }

        /// <summary>
        /// The task statuses, results and launch types that the database update brings.
        /// </summary>
        internal static void SeedWritingLookups()
        {
            // Fills the status, result and launch type tables from their enums, once per database.
            using (var db = new SqliteDataAccessService())
            {
                // Only statuses are checked, so results and launch types are taken to be seeded
                // along with them.
                if (db.DeviceDataWritingStatuses.Any())
                    return;
                // Each row's id is the enum member's value and its code and names are the member's
                // name.
                foreach (DeviceDataWritingStatusEnum status in Enum.GetValues(typeof(DeviceDataWritingStatusEnum)))
                    db.DeviceDataWritingStatuses.Add(new DeviceDataWritingStatusEntity { Id = (int)status, Code = status.ToString(), Name = status.ToString(), NameEn = status.ToString() });
                foreach (DeviceDataWritingResultEnum result in Enum.GetValues(typeof(DeviceDataWritingResultEnum)))
                    db.DeviceDataWritingResults.Add(new DeviceDataWritingResultEntity { Id = (int)result, Code = result.ToString(), Name = result.ToString(), NameEn = result.ToString() });
                foreach (DeviceDataWritingLaunchTypeEnum launch in Enum.GetValues(typeof(DeviceDataWritingLaunchTypeEnum)))
                    db.DeviceDataWritingLaunchTypes.Add(new DeviceDataWritingLaunchTypeEntity { Id = (int)launch, Code = launch.ToString(), Name = launch.ToString(), NameEn = launch.ToString() });
                // All three tables are saved in one call.
                db.SaveChanges();
            }
        }

        /// <summary>
        /// A task that records the register at the address (the data register by default) every
        /// 200 ms, launched at once or, given a delay, from then on.
        /// </summary>
        private static DeviceDataWritingTaskModel AddTask(ISqliteAccessService sqlite, int deviceId, TimeSpan length,
            TimeSpan? delay = null, ushort address = ModbusDeviceFixture.DataAddress)
        {
            // With no delay the task begins now; with a delay it begins that long from now and
            // ends length later.
            var begin = DateTimeOffset.Now + (delay ?? TimeSpan.Zero);
            // Added with status Created; the service reacts to the stored task.
            return sqlite.DeviceDataWritingTasks.Add(new DeviceDataWritingTaskModel
            {
                DeviceId = deviceId, Name = "Data", Description = "", StatusId = (int)DeviceDataWritingStatusEnum.Created,
                LaunchTypeId = (int)(delay == null ? DeviceDataWritingLaunchTypeEnum.LaunchNow : DeviceDataWritingLaunchTypeEnum.LaunchWithDelay),
                Created = DateTimeOffset.Now, BeginTime = begin, EndTime = begin + length, Interval = 200,
                Registers = new[] { address }
            });
        }

        /// <summary>
        /// Runs the body with the data-writing service as App registers it, the statuses its tasks
        /// report and the link to the stand-in, then disconnects and releases the service.
        /// </summary>
        private async Task WithWritingAsync(Func<IDeviceDataWritingService, BlockingCollection<DeviceDataWritingStatusEnum>, IModbus, ISqliteAccessService, Task> body)
        {
            // Seeded before the service is built, so tasks can take these statuses.
            SeedWritingLookups();
            var container = Container();
            var writing = container.Resolve<IDeviceDataWritingService>();
            // Statuses queue up in the order the service raises them, and tests take them with a
            // timeout.
            var statuses = new BlockingCollection<DeviceDataWritingStatusEnum>();
            // Subscribed before the body adds any task, so no status is missed.
            writing.TaskChanged += (task, status) => statuses.Add(status);
            var modbus = await ConnectAsync(container);
            // The link is closed and the service released even when the body fails.
            try
            {
                // The body shares the connection and database of the service under test.
                await body(writing, statuses, modbus, container.Resolve<ISqliteAccessService>());
            }
            finally
            {
                // Closes the link before the service is disposed.
                await DisconnectAsync(modbus);
                // The task store's change event is static: a service left subscribed would take
                // later tests' tasks.
                writing.Dispose();
            }
        }

        /// <summary>
        /// The fragment frames stored for the task, read through the export's binder, which
        /// refuses any other type.
        /// </summary>
        private static List<object> StoredFrames(ISqliteAccessService sqlite, int taskId)
        {
            // The binder is a nested type of the export, created through reflection with its
            // non-public constructor.
            var binder = (SerializationBinder)Activator.CreateInstance(typeof(DeviceDataWritingService).Assembly
                .GetType("Telecom.Flowmeter.Services.DeviceDataWriting.BuildExcel+FragmentBinder"), true);
            // Single throws unless exactly one fragment is stored for the task.
            var data = sqlite.DeviceDataWritingFragments.GetData(sqlite.DeviceDataWritingFragments.GetAll(taskId).Single().Id);
            // Deserialized through the binder, as the export reads fragments.
            var fragment = new BinaryFormatter { Binder = binder }.Deserialize(new System.IO.MemoryStream(data));
            var other = new System.IO.MemoryStream();
            // A List<int> serialized without a binder, to check that the binder refuses other
            // types.
            new BinaryFormatter().Serialize(other, new List<int> { 1 });
            // Rewound so deserialization starts at the beginning of the stream.
            other.Position = 0;
            // The binder throws SerializationException on the list.
            Assert.Throws<SerializationException>(() => new BinaryFormatter { Binder = binder }.Deserialize(other));
            // Frames is read through reflection because the fragment's type is not public.
            return ((Array)fragment.GetType().GetProperty("Frames").GetValue(fragment)).Cast<object>().ToList();
        }

        /// <summary>
        /// Waits for the task's recorded frames, which are saved in the background once it ends.
        /// </summary>
        private static async Task UntilStored(ISqliteAccessService sqlite, int taskId)
        {
            // Polls every 100 ms for up to ten seconds and does not assert; callers check the
            // fragments afterwards.
            var deadline = DateTime.Now.AddSeconds(10);
            while (!sqlite.DeviceDataWritingFragments.GetAll(taskId).Any() && DateTime.Now < deadline)
                await Task.Delay(100);
        }

        /// <summary>
        /// A one-second task runs, is stored as complete and leaves a fragment with frames.
        /// </summary>
        [Fact]
        public async Task DeviceDataWriting_TaskIsRecordedAndItsResultStored()
        {
            // The data register holds 0x0102 while the task records.
            _fixture.Device.SetHoldingRegisters(ModbusDeviceFixture.DataAddress, 0x0102);
            await WithWritingAsync(async (writing, statuses, modbus, sqlite) =>
            {
                // The task records the data register of the connected device.
                var added = AddTask(sqlite, modbus.ConnectedDevice.Device.Id, TimeSpan.FromSeconds(1));

                // Each status must arrive within ten seconds: InProgress first, then Complete.
                Assert.True(statuses.TryTake(out var first, 10000));
                Assert.Equal(DeviceDataWritingStatusEnum.InProgress, first);
                Assert.True(statuses.TryTake(out var last, 10000));
                Assert.Equal(DeviceDataWritingStatusEnum.Complete, last);

                // Status and result are both stored as Complete.
                var stored = sqlite.DeviceDataWritingTasks.Get(added.Id);
                Assert.Equal((int)DeviceDataWritingStatusEnum.Complete, stored.StatusId);
                Assert.Equal((int)DeviceDataWritingResultEnum.Complete, stored.ResultId);
                // Fragments are saved after the task ends, so the test waits for them.
                await UntilStored(sqlite, added.Id);
                // The stored fragment has a length greater than 1.
                Assert.True(sqlite.DeviceDataWritingFragments.GetAll(added.Id).Single().Length > 1);
                Assert.NotEmpty(StoredFrames(sqlite, added.Id));
            });
        }

        /// <summary>
        /// Disconnecting aborts a running task, and a task added afterwards is not started.
        /// </summary>
        [Fact]
        public async Task DeviceDataWriting_DisconnectAbortsTheRunningTask()
        {
            await WithWritingAsync(async (writing, statuses, modbus, sqlite) =>
            {
                var deviceId = modbus.ConnectedDevice.Device.Id;
                // Ten minutes, far longer than the test, so it is still running at disconnect.
                var added = AddTask(sqlite, deviceId, TimeSpan.FromMinutes(10));
                Assert.True(statuses.TryTake(out var first, 10000));
                Assert.Equal(DeviceDataWritingStatusEnum.InProgress, first);

                // The test disconnects itself; WithWritingAsync disconnects again in its finally
                // block.
                await modbus.DisconnectDeviceAsync();

                // Disconnecting makes the running task report Aborted and store the Aborted
                // result.
                Assert.True(statuses.TryTake(out var last, 10000));
                Assert.Equal(DeviceDataWritingStatusEnum.Aborted, last);
                Assert.Equal((int)DeviceDataWritingResultEnum.Aborted, sqlite.DeviceDataWritingTasks.Get(added.Id).ResultId);

                // A task stored once the link is gone (a dialog closed after it) gets no writer.
                var later = AddTask(sqlite, deviceId, TimeSpan.FromMinutes(10));
                // No status within 500 ms and the stored status unchanged show no writer was made.
                Assert.False(statuses.TryTake(out _, 500));
                Assert.Equal((int)DeviceDataWritingStatusEnum.Created, sqlite.DeviceDataWritingTasks.Get(later.Id).StatusId);
            });
        }

        /// <summary>
        /// Stopping a task that waits for its start stores it as complete with the Stopped result.
        /// </summary>
        [Fact]
        public async Task DeviceDataWriting_StopOfATaskStillWaiting_IsStoredAsStopped()
        {
            // The body awaits nothing, so it returns a completed task.
            await WithWritingAsync((writing, statuses, modbus, sqlite) =>
            {
                // Starts ten minutes from now, so it is still waiting when stopped.
                var added = AddTask(sqlite, modbus.ConnectedDevice.Device.Id, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(10));
                Assert.True(statuses.TryTake(out var first, 10000));
                Assert.Equal(DeviceDataWritingStatusEnum.Waiting, first);

                // Stopping makes the task report Complete.
                writing.StopTask(added.Id);

                Assert.True(statuses.TryTake(out var last, 10000));
                Assert.Equal(DeviceDataWritingStatusEnum.Complete, last);
                // The stopped task's result is stored as Stopped.
                Assert.Equal((int)DeviceDataWritingResultEnum.Stopped, sqlite.DeviceDataWritingTasks.Get(added.Id).ResultId);
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Reads the device refuses are stored as frames without register data, and the task still
        /// exports.
        /// </summary>
        [Fact]
        public async Task DeviceDataWriting_ReadsTheDeviceRefuses_AreRecordedWithoutValues_AndExported()
        {
            await WithWritingAsync(async (writing, statuses, modbus, sqlite) =>
            {
                // A register with a value from an earlier read, at an address the device does not
                // hold, so each of its reads is refused (exception 2).
                var register = modbus.ConnectedDevice.GetByAddress(ModbusDeviceFixture.RefusedAddress);
                // Moved to address 300, where the device refuses every read.
                register.Address = 300;
                // The value left from the earlier read must not show up in the frames.
                register.Value = new byte[] { 1, 2 };
                var added = AddTask(sqlite, modbus.ConnectedDevice.Device.Id, TimeSpan.FromSeconds(1), address: 300);
                // The first status is skipped; only the last one is checked.
                Assert.True(statuses.TryTake(out _, 10000));
                Assert.True(statuses.TryTake(out var last, 10000));
                Assert.Equal(DeviceDataWritingStatusEnum.Complete, last);
                // Waits for the fragment to be saved before reading it.
                await UntilStored(sqlite, added.Id);

                var frames = StoredFrames(sqlite, added.Id);
                Assert.NotEmpty(frames);
                // Every frame has no register data.
                Assert.All(frames, frame => Assert.Null(frame.GetType().GetProperty("Registers").GetValue(frame)));
                using (var stream = new System.IO.MemoryStream())
                {
                    // The export writes into memory, with progress ignored.
                    await writing.ExportToExcel(added.Id, _ => { }, CancellationToken.None, stream);
                    Assert.True(stream.Length > 0);
                }
            });
        }

        /// <summary>
        /// A session is recorded through the view model, cancelled once it has a frame, then opened
        /// for playback and its first frame checked.
        /// </summary>
        [Fact]
        public async Task DiagnosticSession_IsRecordedAndPlayedBack()
        {
            var container = Container();
            // The busy indicator service raises the events the test watches.
            container.RegisterSingleton<IBusyIndicatorService, BusyIndicatorService>();
            // The dialog service answers the record dialog at once, with a name and description,
            // by executing its accept command.
            container.RegisterInstance<IDialogService>(new DeviceSettingsTests.Dialogs((name, parameters, callback) =>
            {
                Assert.Equal("RecordTimeDiagnosticSessionView", name);
                var dialog = new RecordTimeDiagnosticSessionViewModel { Name = "Session", Description = "Check" };
                dialog.RequestClose += callback;
                dialog.AcceptCommand.Execute();
            }));
            var shown = new List<IBusyIndicator>();
            // Each indicator shown is kept; null is published when it is hidden.
            container.Resolve<IEventAggregator>().GetEvent<BusyIndicatorEvent>().Subscribe(shown.Add);
            // Built as AllDevicesViewModel builds it, and before the test listens to the service, so
            // it has read its list again when the test sees the recording end.
            var part = new RecordingDiagnosticSessionViewModel(container);
            var sessions = container.Resolve<IDiagnosticSessionService>();
            // Results queue up in the order the service raises them.
            var results = new BlockingCollection<DiagnosticSessionResultEnum>();
            sessions.Changed += (session, result) => results.Add(result);
            // The data register holds 0x0A0B, the value checked in the played-back frame.
            _fixture.Device.SetHoldingRegisters(ModbusDeviceFixture.DataAddress, 0x0A0B);
            var modbus = await ConnectAsync(container);
            try
            {
                // Pointing the view model at the connected device enables recording.
                part.SetDevice(new DeviceWithStatusModel(modbus.ConnectedDevice.Device, modbus));
                Assert.True(part.RecordCommand.CanExecute());
                part.RecordCommand.Execute();
                // The recording reports Progress once it starts.
                Assert.True(results.TryTake(out var started, 10000));
                Assert.Equal(DiagnosticSessionResultEnum.Progress, started);
                // The dialog records a minute at least: the indicator's cancel stops it once a frame is recorded.
                var recording = (BusyIndicatorProgress)shown.Single();
                // Waits up to about ten seconds until the indicator leaves its minimum, a sign a
                // frame has been recorded.
                for (var i = 0; i < 100 && recording.Value == recording.Minimum; i++)
                    await Task.Delay(100);
                // Cancelling through the indicator ends the recording with Canceled.
                recording.CancelCallback();
                Assert.True(results.TryTake(out var ended, 10000));
                Assert.Equal(DiagnosticSessionResultEnum.Canceled, ended);
                // The last event hides the indicator.
                Assert.Null(shown.Last());

                // The recorded session is chosen from the view model's list by the service's id.
                part.SelectedDiagnosticSession = part.DiagnosticSessions.Single(a => a.Id == sessions.DiagnosticSession.Id);
                // The service tells the end before it has closed the session file.
                for (var i = 0; i < 100 && sessions.Open(part.SelectedDiagnosticSession) == null; i++)
                    await Task.Delay(100);
                // Opening a session switches the connection to offline playback, so the test polls
                // for that state.
                part.OpenCommand.Execute();
                for (var i = 0; i < 100 && modbus.ConnectionType != ConnectionTypeEnum.OffLine; i++)
                    await Task.Delay(100);
                Assert.Equal(ConnectionTypeEnum.OffLine, modbus.ConnectionType);

                // The session being played back.
                var playBack = modbus.Broadcasting.DiagnosticSession;
                Assert.NotEmpty(playBack.Frames);
                // The register's offset and length locate its bytes within each frame.
                var register = playBack.DictionaryRegisters[ModbusDeviceFixture.DataAddress];
                var frame = playBack.Frames.First();
                // The frame recorded while reading succeeded holds valid registers.
                Assert.True(frame.RegistersIsValid);
                // The register's bytes convert back to 0x0A0B.
                Assert.Equal((ushort)0x0A0B, frame.Registers.Skip(register.Offset).Take(register.Length).ToArray().Convert<ushort>());
            }
            finally
            {
                // The link is closed and the service released even when an assertion fails.
                await DisconnectAsync(modbus);
            }
        }

        /// <summary>
        /// A frame whose register block failed keeps its place with zero bytes, and its sensor
        /// block stays valid.
        /// </summary>
        [Fact]
        public void DiagnosticSession_PlayBackKeepsAFailedBlockInItsFrame()
        {
            // A failed read is recorded as a block without data (RegisterSource.Write).
            const string xml = "<session><frames>"
                + "<f n=\"1\" d=\"0\"><r l=\"2\" /><s l=\"2\">AQI=</s></f>"
                + "<f n=\"2\" d=\"0\"><r l=\"2\">AwQ=</r><s l=\"2\">BQY=</s></f>"
                + "</frames></session>";
            // Parses the XML directly, with no device.
            using (var reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xml)))
            {
                var frames = DiagnosticSessionPlayBackModel.Create(reader).Frames;

                // Both frames are kept, including the failed one.
                Assert.Equal(2, frames.Length);
                // The empty r element with length 2 reads as invalid, filled with 2 zero bytes.
                Assert.False(frames[0].RegistersIsValid);
                Assert.Equal(new byte[2], frames[0].Registers);
                // The first frame's sensor block stays valid.
                Assert.True(frames[0].SensorsIsValid);
                Assert.Equal(new byte[] { 1, 2 }, frames[0].Sensors);
                // The second frame's registers are kept as read.
                Assert.Equal(new byte[] { 3, 4 }, frames[1].Registers);
            }
        }

        /// <summary>
        /// Each measuring point is read in order, and a point with no paths has Paths null.
        /// </summary>
        [Fact]
        public void DiagnosticSession_PlayBackReadsEveryMeasuringPoint()
        {
            // As DiagnosticSessionService writes the device properties: a point without paths is
            // an empty element.
            const string xml = "<device sn=\"1\" devicetype=\"10\"><deviceproperty headtype=\"Torich\" constructiontype=\"Solid\" interfaceboard=\"1\" iscross=\"True\" boardversion=\"2\">"
                + "<measuringpoints>"
                + "<measuringpoint number=\"1\"><paths><path number=\"1\" /><path number=\"2\" /></paths></measuringpoint>"
                + "<measuringpoint number=\"2\" />"
                + "<measuringpoint number=\"3\"><paths><path number=\"5\" /></paths></measuringpoint>"
                + "</measuringpoints></deviceproperty></device>";
            // Parses the device properties from XML, with no device.
            using (var reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xml)))
            {
                var points = DiagnosticSessionPlayBackModel.Create(reader).DeviceProperty.MeasurePoints;

                // All three points are read, in document order.
                Assert.Equal(new[] { 1, 2, 3 }, points.Select(p => p.Number));
                Assert.Equal(new[] { 1, 2 }, points[0].Paths.Select(p => p.Number));
                // The point written as an empty element has Paths null rather than an empty list.
                Assert.Null(points[1].Paths);
                // A point after the empty one still gets its own paths.
                Assert.Equal(new[] { 5 }, points[2].Paths.Select(p => p.Number));
            }
        }
    }
}
