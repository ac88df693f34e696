/*
 * Runs the readings screens' view models (snapshot, shield forms, mnemo scheme, meter-reading
 * counters and charts) against the device served by a ModbusDeviceFixture. ReadingsFixture builds
 * that fixture, adds float range profiles from address 600 and meter-reading profiles from address
 * 700, each two registers apart, and writes zeros to all of them on the device. Each test gets a
 * container from ConnectingModulesTests.AppContainer and a temporary directory of its own,
 * connects as Operator, resolves a view model and disposes it; Dispose disconnects and deletes the
 * directory. Reflection reaches the non-public methods the WPF dialogs would call, and Until waits
 * for state set by background reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ClosedXML.Excel;
using CommonServiceLocator;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Identity;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Prism.Events;
using Prism.Unity;
using Telecom.Flowmeter.Common.Events;
using Telecom.Flowmeter.Modules.MeterReading.Models;
using Telecom.Flowmeter.Modules.MnemoScheme.ViewModels;
using Telecom.Flowmeter.Modules.Shields.ViewModels;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Enums;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Models;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Service;
using Telecom.Flowmeter.Modules.SnapshotRegisters.ViewModels;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.StaticDeviceInfo;
using Telecom.Flowmeter.Services.Units;
using Unity;
using Xunit;
using MeterReading = Telecom.Flowmeter.Modules.MeterReading;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The device of <see cref="ModbusDeviceFixture"/> plus the nameplate range registers the
    /// shields forms read (floats from address 600 on), held by the stand-in.
    /// </summary>
    public sealed class ReadingsFixture : IDisposable
    {
        /// <summary>
        /// Range register i occupies two registers at 600 + 2·i: 600, 602 and 604.
        /// </summary>
        public const ushort RangeAddress = 600;

        /// <summary>
        /// SetFloat takes an index into this array: 0 is the lower temperature, 1 the upper
        /// temperature and 2 the upper pressure.
        /// </summary>
        public static readonly RegisterCodeEnum[] RangeCodes =
        {
            RegisterCodeEnum.Field_DataRangeTemperatureLower, RegisterCodeEnum.Field_DataRangeTemperatureUpper,
            RegisterCodeEnum.Field_DataRangePressureUpper,
        };

        /// <summary>
        /// The database rows are saved first, then the device is given values for every new
        /// address.
        /// </summary>
        public ReadingsFixture()
        {
            Modbus = new ModbusDeviceFixture();
            using (var db = new SqliteDataAccessService())
            {
                // Type 3 is named after float; the ushort readings below use type 1.
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 3, Code = typeof(float).FullName });
                for (var i = 0; i < RangeCodes.Length; i++)
                {
                    // Range profiles take ids 4000 up and reading profiles 4100 up, so they stay
                    // clear of the 1000-range ids of ModbusDeviceFixture and of each other.
                    var id = 4000 + i;
                    db.RegisterCodes.Add(new RegisterCodeEntity { Id = (int)RangeCodes[i], Code = RangeCodes[i].ToString() });
                    db.RegisterProfiles.Add(new RegisterProfileEntity
                    {
                        Id = id, FirmWareId = ModbusDeviceFixture.FirmWareId, RegisterTypeId = 3, RegisterCategoryId = 1,
                        Name = RangeCodes[i].ToString(), Address = RangeAddress + 2 * i, NumberOfPoint = 2, RegisterCodeId = (int)RangeCodes[i],
                        Permissions = new List<PermissionProfileEntity>
                        {
                            new PermissionProfileEntity { Id = id, UserId = SqliteDatabaseFixture.Operator, Read = true, Write = true }
                        }
                    });
                }
                for (var i = 0; i < Readings.Length; i++)
                {
                    // Reading i sits at 700 + 2·i whatever its type, so a one-point ushort
                    // register still leaves a gap of two.
                    var (code, prefix, type, realTime) = Readings[i];
                    var id = 4100 + i;
                    db.RegisterCodes.Add(new RegisterCodeEntity { Id = (int)code, Code = code.ToString() });
                    db.RegisterProfiles.Add(new RegisterProfileEntity
                    {
                        Id = id, FirmWareId = ModbusDeviceFixture.FirmWareId, RegisterTypeId = type == typeof(float) ? 3 : 1, RegisterCategoryId = 1,
                        Name = code.ToString(), Address = ReadingAddress + 2 * i, NumberOfPoint = type == typeof(float) ? 2 : 1, RegisterCodeId = (int)code,
                        RegisterCodePrefix = prefix, ReadRealTime = realTime,
                        // The Reynolds number's range, which the bar chart's absolute scale takes.
                        MinValue = code == RegisterCodeEnum.ReynoldsNumber ? BitConverter.GetBytes(0f) : null,
                        MaxValue = code == RegisterCodeEnum.ReynoldsNumber ? BitConverter.GetBytes(1e6f) : null,
                        Permissions = new List<PermissionProfileEntity>
                        {
                            new PermissionProfileEntity { Id = id, UserId = SqliteDatabaseFixture.Operator, Read = true, Write = true }
                        }
                    });
                }
                db.SaveChanges();
            }
            // Every added address is given a zero value before any test runs; tests overwrite only
            // the ones they check.
            for (var i = 0; i < RangeCodes.Length; i++)
                SetFloat(i, 0);
            foreach (var reading in Readings)
                SetReading(reading.Code, new byte[reading.Type == typeof(float) ? 4 : 2]);
        }

        public const ushort ReadingAddress = 700;

        /// <summary>
        /// The meter-reading registers (Modules.MeterReading), those of the first measuring point prefixed "Mp1",
        /// from address 700 on, two registers apart.
        /// </summary>
        public static readonly (RegisterCodeEnum Code, string Prefix, Type Type, bool RealTime)[] Readings =
        {
            (RegisterCodeEnum.TotalVolumeOcP, "Mp1", typeof(float), false),
            (RegisterCodeEnum.ReynoldsNumber, "Mp1", typeof(float), true),
            (RegisterCodeEnum.SelectTheOilCalculator, null, typeof(ushort), false),
        };

        /// <summary>
        /// Maps a code to its slot in Readings: ReynoldsNumber is index 1, so its bytes go to
        /// address 702, converted to registers.
        /// </summary>
        public void SetReading(RegisterCodeEnum code, byte[] value) =>
            Modbus.Device.SetHoldingRegisters((ushort)(ReadingAddress + 2 * Array.FindIndex(Readings, r => r.Code == code)), value.Convert());

        public ModbusDeviceFixture Modbus { get; }

        /// <summary>
        /// Index 2 writes to 604; the float's bytes come from BitConverter, in the machine's byte
        /// order.
        /// </summary>
        public void SetFloat(int index, float value) =>
            Modbus.Device.SetHoldingRegisters((ushort)(RangeAddress + 2 * index), BitConverter.GetBytes(value).Convert());

        /// <summary>
        /// Stops the device and the database through the inner fixture.
        /// </summary>
        public void Dispose() => Modbus.Dispose();
    }

    /// <summary>
    /// The readings modules (Modules.SnapshotRegisters, Modules.Shields, Modules.MnemoScheme) over the
    /// services as App registers them, connected to the device stand-in. Their screens' file
    /// dialogs and message boxes are WPF, so the snapshot is taken and compared through the view
    /// model's own methods behind those dialogs.
    /// </summary>
    [Collection(nameof(ShellModulesCollection))]
    public class ReadingsModulesTests : IClassFixture<ReadingsFixture>, IDisposable
    {
        private readonly ReadingsFixture _fixture;
        private readonly IUnityContainer _container;
        /// <summary>
        /// A fresh name for each test, since xUnit builds a new instance of the class for every
        /// test.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "flowmeter-readings-" + Guid.NewGuid().ToString("N"));

        public ReadingsModulesTests(ReadingsFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Modbus.Principal;
            Directory.CreateDirectory(_directory);
            // The container registered as the application does; the snapshot storage registration
            // is added on top.
            _container = ConnectingModulesTests.AppContainer();
            // As SnapshotRegistersModule.RegisterTypes registers it.
            _container.RegisterType<ISnapshotStorageService, SnapshotJsonService>();
        }

        /// <summary>
        /// Looked up from the container on each use.
        /// </summary>
        private IModbus Modbus => _container.Resolve<IModbus>();

        private async Task ConnectAsync()
        {
            var sqlite = _fixture.Modbus.Database.Service;
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            var state = await Modbus.ConnectDeviceAsync(_fixture.Modbus.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
        }

        /// <summary>
        /// Some tests never connect, so disconnecting is conditional; Wait blocks because Dispose
        /// can't await. The directory goes recursively with every file a test wrote.
        /// </summary>
        public void Dispose()
        {
            if (Modbus.IsConnected)
                Modbus.DisconnectDeviceAsync().Wait();
            Modbus.Dispose();
            Directory.Delete(_directory, true);
        }

        /// <summary>
        /// Checks up to 100 times, 50 ms apart (about five seconds), then asserts once more, so a
        /// condition never met fails the test instead of passing silently.
        /// </summary>
        private static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        /// <summary>
        /// Invokes a non-public instance method by name and returns its result; an exception inside
        /// it reaches the test wrapped in TargetInvocationException.
        /// </summary>
        private static object Call(object target, string method, params object[] arguments) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);

        /// <summary>
        /// Rows without a device register are skipped by the null check; exactly one row must have
        /// the address.
        /// </summary>
        private RegisterReference Row(SnapshotRegistersViewModel vm, ushort address) =>
            vm.RegisterReferences.Single(r => r.DeviceRegister?.Address == address);

        [Fact]
        public async Task Snapshot_SavedLoadedBackAndCompared_ThenExported()
        {
            // Set before connecting, so the view model's first read after it is resolved picks up
            // 1234.
            _fixture.Modbus.Device.SetHoldingRegisters(ModbusDeviceFixture.DataAddress, 1234);
            await ConnectAsync();
            var vm = _container.Resolve<SnapshotRegistersViewModel>();
            try
            {
                // Waits for the background read to finish and fill the row.
                await Until(() => !vm.IsBusy && Row(vm, ModbusDeviceFixture.DataAddress).DeviceRegister.Value != null);
                Assert.Equal((ushort)1234, Row(vm, ModbusDeviceFixture.DataAddress).DeviceRegister.TypedValue);

                // SaveFileExecute behind its dialog: the snapshot of the rows, saved to the file.
                var snapshot = (SnapshotModel)Call(vm, "PrepareSnapshot");
                var file = Path.Combine(_directory, "device.sht");
                var storage = _container.Resolve<ISnapshotStorageService>();
                await storage.SaveSnapshot(file, snapshot);

                // OpenFileExecute behind its dialog: loaded back and matched to the device rows.
                var loaded = await storage.LoadSnapshot(file);
                Assert.True(loaded.Item1);
                Assert.Equal(vm.DeviceIdent.SerialNumber, loaded.Item2.DeviceIdent.SerialNumber);
                Assert.Equal(vm.DeviceIdent.Firmware, loaded.Item2.DeviceIdent.Firmware);
                // Matches the loaded registers to the rows; nothing on the device has changed
                // since saving, so every row compares equal.
                Call(vm, "UpdateReferencies", loaded.Item2);
                Assert.All(vm.RegisterReferences, r => Assert.True(r.ValuesIsEqual, r.RegisterName));

                // The device changes: a refresh reads it and the row no longer matches the snapshot.
                _fixture.Modbus.Device.SetHoldingRegisters(ModbusDeviceFixture.DataAddress, 99);
                vm.RefreshRegistersCommand.Execute();
                await Until(() => Row(vm, ModbusDeviceFixture.DataAddress).DisplayState == ValueStateEnum.Updated);
                var row = Row(vm, ModbusDeviceFixture.DataAddress);
                Assert.False(row.ValuesIsEqual);
                // The stored side keeps the snapshot's value while the device side now holds 99,
                // and a differing row can be selected.
                Assert.Equal((ushort)1234, row.StorageRegister.Value);
                Assert.True(row.CanBeSelected);

                // Export to Excel (SaveToExcelExecute behind its dialog).
                var excel = Path.Combine(_directory, "device.xlsx");
                // The export takes the snapshot object from before, so the sheet shows 1234, not
                // 99.
                await new SaveSnapshotToExcel(_container.Resolve<ILogger>(), _container.Resolve<INotificationService>()).SaveSnapshot(snapshot, excel);
                using (var workbook = new XLWorkbook(excel))
                {
                    // Sheet 2 holds one line per register, with the address in column 2 and the
                    // value in column 6; sheet 1 holds the serial number in row 3, column 2.
                    var sheet = workbook.Worksheet(2);
                    var line = sheet.RowsUsed().Single(r => r.Cell(2).GetString() == ModbusDeviceFixture.DataAddress.ToString());
                    Assert.Equal(1234, line.Cell(6).GetDouble());
                    Assert.Equal(vm.DeviceIdent.SerialNumber, workbook.Worksheet(1).Cell(3, 2).GetString());
                }
            }
            finally
            {
                // As the shell does when the screen is left.
                vm.Dispose();
            }
        }

        [Fact]
        public async Task SnapshotFileThatIsNoSnapshot_IsReportedAsNotLoaded()
        {
            var file = Path.Combine(_directory, "broken.sht");
            // Text that is not a snapshot file at all.
            File.WriteAllText(file, "not a snapshot");

            var loaded = await _container.Resolve<ISnapshotStorageService>().LoadSnapshot(file);

            // A file that can't be read comes back as false with no model rather than as an
            // exception.
            Assert.False(loaded.Item1);
            Assert.Null(loaded.Item2);
        }

        [Fact]
        public async Task SnapshotRegisterWithAnAddressOutOfRange_IsDropped()
        {
            var storage = _container.Resolve<ISnapshotStorageService>();
            var file = Path.Combine(_directory, "range.sht");
            // Two registers: A with address 5 and B with address 6, the one that is altered below.
            await storage.SaveSnapshot(file, new SnapshotModel
            {
                DeviceIdent = new DeviceIdentModel { DeviceType = "Splitter", Firmware = 1, SerialNumber = "7" },
                Registers = new[]
                {
                    new StorageRegisterModel { Address = 5, Name = "A", Code = "", RegisterSystemType = typeof(float), Value = 2.5f },
                    new StorageRegisterModel { Address = 6, Name = "B", Code = "", RegisterSystemType = typeof(ushort), Value = (ushort)3 },
                }
            });
            // An address the file may hold but a register can't have.
            using (var zip = new System.IO.Compression.ZipArchive(File.Open(file, FileMode.Open), System.IO.Compression.ZipArchiveMode.Update))
            {
                // Single asserts the archive holds exactly one entry; it is replaced by an entry
                // with the same name.
                var entry = zip.Entries.Single();
                string xml;
                using (var reader = new StreamReader(entry.Open())) xml = reader.ReadToEnd();
                entry.Delete();
                // 70000 exceeds the largest ushort, 65535, so B's address can't be held by a
                // register.
                using (var writer = new StreamWriter(zip.CreateEntry(entry.FullName).Open())) writer.Write(xml.Replace("a=\"6\"", "a=\"70000\""));
            }

            var loaded = await storage.LoadSnapshot(file);

            // Loading still succeeds: only B is dropped, and A keeps its value 2.5.
            Assert.True(loaded.Item1);
            var register = Assert.Single(loaded.Item2.Registers);
            Assert.Equal(2.5f, register.Value);
        }

        [Fact]
        public async Task SnapshotRegisterDescription_IsLoadedBack()
        {
            var storage = _container.Resolve<ISnapshotStorageService>();
            var file = Path.Combine(_directory, "description.sht");
            // One float register with a description, so the round trip checks both fields.
            await storage.SaveSnapshot(file, new SnapshotModel
            {
                DeviceIdent = new DeviceIdentModel { DeviceType = "Splitter", Firmware = 1, SerialNumber = "7" },
                Registers = new[]
                {
                    new StorageRegisterModel { Address = 5, Name = "A", Code = "", RegisterSystemType = typeof(float), Value = 2.5f, Description = "Flow" },
                }
            });

            var loaded = await storage.LoadSnapshot(file);

            Assert.True(loaded.Item1);
            var register = Assert.Single(loaded.Item2.Registers);
            Assert.Equal("Flow", register.Description);
            Assert.Equal(2.5f, register.Value);
        }

        /// <summary>
        /// The registered instance is the one view models resolved afterwards get, so they read and
        /// write this test's JSON file.
        /// </summary>
        private IStaticDeviceInfo StaticInfo()
        {
            // As App registers it, over a file of this test's own.
            var info = new StaticDeviceInfoFromJsonService(_container, Path.Combine(_directory, "StaticModelInfo.json"));
            _container.RegisterInstance<IStaticDeviceInfo>(info);
            return info;
        }

        [Fact]
        public async Task Shields_ShowTheRangesReadFromTheDevice_AndSaveTheNameplate()
        {
            // Ranges set before connecting: −40 and 60 for temperature, 1.6 for upper pressure.
            _fixture.SetFloat(0, -40f);
            _fixture.SetFloat(1, 60f);
            _fixture.SetFloat(2, 1.6f);
            await ConnectAsync();
            var info = StaticInfo();

            var form = _container.Resolve<WriteableFormPitoViewModel>();
            try
            {
                form.DeviceModel.ManufacturerName = "Maker";
                // A single space counts as blank.
                form.DeviceModel.IngressProtection = " ";
                form.SaveStaticInfoCommand.Execute();
            }
            finally
            {
                form.Dispose();
            }

            // The model is saved under the device type's name.
            var saved = info.GetModelByName(DeviceTypeEnum.Splitter.ToString());
            Assert.Equal("Maker", saved.Parameters["ManufacturerName"]);
            // A blank field is left out of what is saved.
            Assert.False(saved.Parameters.ContainsKey("IngressProtection"));

            // A readable form resolved after saving shows both the saved manufacturer and the
            // ranges read from the device.
            var shield = _container.Resolve<ReadableFormPitoViewModel>();
            Assert.Equal("Maker", shield.DeviceModel.ManufacturerName);
            Assert.Equal(-40f, shield.DeviceModel.TsrMin);
            Assert.Equal(60f, shield.DeviceModel.TsrMax);
            Assert.Equal(1.6f, shield.DeviceModel.Pmax);
        }

        [Fact]
        public async Task MnemoScheme_ShowsTheConnectedDevice_AndHidesTheOperationPanelWhileOpen()
        {
            await ConnectAsync();
            // Registered before the scheme is resolved.
            _container.RegisterSingleton<IUnitsService, UnitsService>();
            var panel = new List<bool>();
            // Records each visibility value published, in order.
            _container.Resolve<IEventAggregator>().GetEvent<OperationPanelVisibilityEvent>().Subscribe(panel.Add);

            var scheme = _container.Resolve<SchemeViewModel>();
            try
            {
                Assert.Equal(DeviceTypeEnum.Splitter, scheme.DeviceType);
                // The scheme shows the first measuring point's path.
                Assert.Equal(Modbus.DeviceProperties.MeasuringPoints.First().NumberPath, scheme.Path);
                Assert.Equal(HeadTypeEnum.Torich, scheme.HeadType);
            }
            finally
            {
                scheme.Dispose();
            }

            // Resolving the parameters view model publishes false; disposing it publishes true.
            using (var parameters = _container.Resolve<SchemeRENTERA600ViewModel>())
                Assert.Equal(new[] { false }, panel);
            Assert.Equal(new[] { false, true }, panel);
            // Its connection handler runs on the WPF dispatcher, which Mono lacks.
            _container.Resolve<IUnitsService>().Dispose();
        }

        /// <summary>
        /// The units service as App registers it, resolved once connected: its connection handler
        /// goes through Dispatcher.Invoke(Action), which Mono lacks, so it gets no unit converter
        /// here and every value it converts reads 0. The tests check what is read past it.
        /// </summary>
        private IUnitsService Units()
        {
            // Registered only once connected, so it is built after the device is known.
            _container.RegisterSingleton<IUnitsService, UnitsService>();
            return _container.Resolve<IUnitsService>();
        }

        [Fact]
        public async Task MeterReading_CountersOfAGasUltrasonicMeter_AreReadFromTheDevice()
        {
            await ConnectAsync();
            // Written after connecting, so only a read after this point can return 1234.5.
            _fixture.SetReading(RegisterCodeEnum.TotalVolumeOcP, BitConverter.GetBytes(1234.5f));
            // As PrismApplication sets it: the counters reach their services through the locator.
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocatorAdapter(_container));
            using (Units())
            {
                // As MeterReadingModule.GetCountersDataViewModel resolves it for this group.
                var counters = _container.Resolve<MeterReading.ViewModels.GasUltraSonic.CountersDataViewModel>();
                // Rows are copied before the view model is disposed.
                var rows = counters.CountersSource.ToList();
                // Its poll handler runs through Dispatcher.InvokeAsync<T>, which Mono lacks.
                counters.Dispose();

                // Twelve counter rows for this group, with total volume first.
                Assert.Equal(12, rows.Count);
                Assert.Equal(MeterReading.Properties.Resources.TotalVolumeOcPos, rows[0].Label);
                // What that handler does on each poll: a counter not polled in real time is read.
                foreach (var row in rows)
                    await CountersDataModel.ReadAsync(row);
                // The value lands in the service's register for code TotalVolumeOcP with prefix
                // Mp1.
                Assert.Equal(1234.5f, Modbus.GetRegisterByCode(RegisterCodeEnum.TotalVolumeOcP, "Mp1").Value.Convert<float>());
            }
        }

        [Fact]
        public async Task MeterReading_OilValuesOfALiquidCoriolisMeter_ShownWhenItsCalculatorIsOn()
        {
            // A calculator value of 1, set before connecting.
            _fixture.SetReading(RegisterCodeEnum.SelectTheOilCalculator, BitConverter.GetBytes((ushort)1));
            await ConnectAsync();

            using (Units())
            using (var values = _container.Resolve<MeterReading.ViewModels.LiquidCoriolis.PathValuesViewModel>())
                Assert.True(values.VisibleParam);
        }

        [Fact]
        public async Task MeterReading_ChartBarOfAGasPitotMeter_ShowsTheValueReadFromTheDevice()
        {
            // Set before connecting, so the read done while connecting returns it.
            _fixture.SetReading(RegisterCodeEnum.ReynoldsNumber, BitConverter.GetBytes(25000f));
            // Read on connecting; later polls reach the bars through Dispatcher.InvokeAsync,
            // which Mono's WindowsBase leaves unimplemented.
            await ConnectAsync();

            using (Units())
            using (var chart = _container.Resolve<MeterReading.ViewModels.GasPitot.ReynoldsNumberViewModel>())
            {
                // One label per measuring point: the resource text followed by 1.
                Assert.Equal(new[] { MeterReading.Properties.Resources.Mp + "1" }, chart.Labels);
                Assert.Equal(25000, Assert.Single(chart.Values).Value);
            }
        }

        [Fact]
        public async Task MeterReading_ChartScaleMode_IsSavedInTheDatabase()
        {
            await ConnectAsync();
            using (Units())
            {
                using (var chart = _container.Resolve<MeterReading.ViewModels.GasPitot.ReynoldsNumberViewModel>())
                {
                    // The register's range, in five steps.
                    Assert.Equal(0, chart.ScaleSettings.AxisXMinValue);
                    Assert.Equal(1e6, chart.ScaleSettings.AxisXMaxValue);
                    Assert.Equal(2e5, chart.ScaleSettings.Step);

                    // Switching to relative changes the title and is stored at once.
                    chart.ScaleSettings.IsAbsolute = false;
                    Assert.Equal("%", chart.Title);
                }
                // The setting is read back from the database, not from the view model.
                Assert.False(_container.Resolve<ISqliteAccessService>().ChartsScaleSettings.GetByChartType(ChartTypeEnum.ReynoldsNumber).IsAbsolute);

                using (var chart = _container.Resolve<MeterReading.ViewModels.GasPitot.ReynoldsNumberViewModel>())
                {
                    // A view model resolved afterwards starts from the stored relative mode, with
                    // an axis from −5 to 5.
                    Assert.Equal(-5, chart.ScaleSettings.AxisXMinValue);
                    Assert.Equal(5, chart.ScaleSettings.AxisXMaxValue);
                    Assert.Equal("%", chart.Title);
                }
            }
        }

        [Fact]
        public async Task MeterReading_ChartOfRegistersTheDeviceLacks_HasNoBarsAndScalesItself()
        {
            await ConnectAsync();
            using (Units())
            using (var chart = _container.Resolve<MeterReading.ViewModels.GasPitot.TemperatureViewModel>())
            {
                // With none of the chart's registers among the device's profiles, Values stays
                // null.
                Assert.Null(chart.Values);
                // No range to scale by: automatic, yet the chart's setting row is stored.
                Assert.True(chart.ScaleSettings.IsAutoScale);
                // A NaN maximum goes with automatic scaling.
                Assert.True(double.IsNaN(chart.ScaleSettings.AxisXMaxValue));
                // The chart's setting row is stored even though there is nothing to scale.
                Assert.NotNull(_container.Resolve<ISqliteAccessService>().ChartsScaleSettings.GetByChartType(ChartTypeEnum.Temperature));
            }
        }
    }
}
