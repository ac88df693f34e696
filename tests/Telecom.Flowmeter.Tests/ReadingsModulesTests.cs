using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ClosedXML.Excel;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Identity;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Prism.Events;
using Telecom.Flowmeter.Common.Events;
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

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The device of <see cref="ModbusDeviceFixture"/> plus the nameplate range registers the
    /// shields forms read (floats from address 600 on), held by the stand-in.
    /// </summary>
    public sealed class ReadingsFixture : IDisposable
    {
        public const ushort RangeAddress = 600;

        public static readonly RegisterCodeEnum[] RangeCodes =
        {
            RegisterCodeEnum.Field_DataRangeTemperatureLower, RegisterCodeEnum.Field_DataRangeTemperatureUpper,
            RegisterCodeEnum.Field_DataRangePressureUpper,
        };

        public ReadingsFixture()
        {
            Modbus = new ModbusDeviceFixture();
            using (var db = new SqliteDataAccessService())
            {
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 3, Code = typeof(float).FullName });
                for (var i = 0; i < RangeCodes.Length; i++)
                {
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
                db.SaveChanges();
            }
            for (var i = 0; i < RangeCodes.Length; i++)
                SetFloat(i, 0);
        }

        public ModbusDeviceFixture Modbus { get; }

        public void SetFloat(int index, float value) =>
            Modbus.Device.SetHoldingRegisters((ushort)(RangeAddress + 2 * index), BitConverter.GetBytes(value).Convert());

        public void Dispose() => Modbus.Dispose();
    }

    /// <summary>
    /// The readings modules (033 SnapshotRegisters, 032 Shields, 024 MnemoScheme) over the
    /// services as App registers them, connected to the device stand-in. Their screens' file
    /// dialogs and message boxes are WPF, so the snapshot is taken and compared through the view
    /// model's own methods behind those dialogs.
    /// </summary>
    [Collection(nameof(ShellModulesCollection))]
    public class ReadingsModulesTests : IClassFixture<ReadingsFixture>, IDisposable
    {
        private readonly ReadingsFixture _fixture;
        private readonly IUnityContainer _container;
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "flowmeter-readings-" + Guid.NewGuid().ToString("N"));

        public ReadingsModulesTests(ReadingsFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Modbus.Principal;
            Directory.CreateDirectory(_directory);
            _container = ConnectingModulesTests.AppContainer();
            // As SnapshotRegistersModule.RegisterTypes registers it.
            _container.RegisterType<ISnapshotStorageService, SnapshotJsonService>();
        }

        private IModbus Modbus => _container.Resolve<IModbus>();

        private async Task ConnectAsync()
        {
            var sqlite = _fixture.Modbus.Database.Service;
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            var state = await Modbus.ConnectDeviceAsync(_fixture.Modbus.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
        }

        public void Dispose()
        {
            if (Modbus.IsConnected)
                Modbus.DisconnectDeviceAsync().Wait();
            Modbus.Dispose();
            Directory.Delete(_directory, true);
        }

        private static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        private static object Call(object target, string method, params object[] arguments) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);

        private RegisterReference Row(SnapshotRegistersViewModel vm, ushort address) =>
            vm.RegisterReferences.Single(r => r.DeviceRegister?.Address == address);

        [Fact]
        public async Task Snapshot_SavedLoadedBackAndCompared_ThenExported()
        {
            _fixture.Modbus.Device.SetHoldingRegisters(ModbusDeviceFixture.DataAddress, 1234);
            await ConnectAsync();
            var vm = _container.Resolve<SnapshotRegistersViewModel>();
            try
            {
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
                Call(vm, "UpdateReferencies", loaded.Item2);
                Assert.All(vm.RegisterReferences, r => Assert.True(r.ValuesIsEqual, r.RegisterName));

                // The device changes: a refresh reads it and the row no longer matches the snapshot.
                _fixture.Modbus.Device.SetHoldingRegisters(ModbusDeviceFixture.DataAddress, 99);
                vm.RefreshRegistersCommand.Execute();
                await Until(() => Row(vm, ModbusDeviceFixture.DataAddress).DisplayState == ValueStateEnum.Updated);
                var row = Row(vm, ModbusDeviceFixture.DataAddress);
                Assert.False(row.ValuesIsEqual);
                Assert.Equal((ushort)1234, row.StorageRegister.Value);
                Assert.True(row.CanBeSelected);

                // Export to Excel (SaveToExcelExecute behind its dialog).
                var excel = Path.Combine(_directory, "device.xlsx");
                await new SaveSnapshotToExcel(_container.Resolve<ILogger>(), _container.Resolve<INotificationService>()).SaveSnapshot(snapshot, excel);
                using (var workbook = new XLWorkbook(excel))
                {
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
            File.WriteAllText(file, "not a snapshot");

            var loaded = await _container.Resolve<ISnapshotStorageService>().LoadSnapshot(file);

            Assert.False(loaded.Item1);
            Assert.Null(loaded.Item2);
        }

        [Fact]
        public async Task SnapshotRegisterWithAnAddressOutOfRange_IsDropped()
        {
            var storage = _container.Resolve<ISnapshotStorageService>();
            var file = Path.Combine(_directory, "range.sht");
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
                var entry = zip.Entries.Single();
                string xml;
                using (var reader = new StreamReader(entry.Open())) xml = reader.ReadToEnd();
                entry.Delete();
                using (var writer = new StreamWriter(zip.CreateEntry(entry.FullName).Open())) writer.Write(xml.Replace("a=\"6\"", "a=\"70000\""));
            }

            var loaded = await storage.LoadSnapshot(file);

            Assert.True(loaded.Item1);
            var register = Assert.Single(loaded.Item2.Registers);
            Assert.Equal(2.5f, register.Value);
        }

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
            _fixture.SetFloat(0, -40f);
            _fixture.SetFloat(1, 60f);
            _fixture.SetFloat(2, 1.6f);
            await ConnectAsync();
            var info = StaticInfo();

            var form = _container.Resolve<WriteableFormPitoViewModel>();
            try
            {
                form.DeviceModel.ManufacturerName = "Maker";
                form.DeviceModel.IngressProtection = " ";
                form.SaveStaticInfoCommand.Execute();
            }
            finally
            {
                form.Dispose();
            }

            var saved = info.GetModelByName(DeviceTypeEnum.Splitter.ToString());
            Assert.Equal("Maker", saved.Parameters["ManufacturerName"]);
            // A blank field is left out of what is saved.
            Assert.False(saved.Parameters.ContainsKey("IngressProtection"));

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
            _container.RegisterSingleton<IUnitsService, UnitsService>();
            var panel = new List<bool>();
            _container.Resolve<IEventAggregator>().GetEvent<OperationPanelVisibilityEvent>().Subscribe(panel.Add);

            var scheme = _container.Resolve<SchemeViewModel>();
            try
            {
                Assert.Equal(DeviceTypeEnum.Splitter, scheme.DeviceType);
                Assert.Equal(Modbus.DeviceProperties.MeasuringPoints.First().NumberPath, scheme.Path);
                Assert.Equal(HeadTypeEnum.Torich, scheme.HeadType);
            }
            finally
            {
                scheme.Dispose();
            }

            using (var parameters = _container.Resolve<SchemeRENTERA600ViewModel>())
                Assert.Equal(new[] { false }, panel);
            Assert.Equal(new[] { false, true }, panel);
            // Its connection handler runs on the WPF dispatcher, which Mono lacks.
            _container.Resolve<IUnitsService>().Dispose();
        }
    }
}
