/*
 * Runs ModbusService end to end over Modbus TCP on the loopback address against a FlowmeterStandIn
 * device, using register profiles seeded into the SQLite database of SqliteDatabaseFixture.
 * ModbusDeviceFixture is built once for the test class. It starts the device and seeds a Splitter
 * whose device-type signature and firmware version are read from the device's own registers, so
 * the identification done while connecting matches the database. Each connecting test resolves a
 * fresh IModbus from a Unity container registered like the application's, connects as the Operator
 * user and looks registers up by address. It then disconnects and disposes in finally, so the next
 * test finds the shared device free. Playback and device search run without a connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using DeviceStandIn;
using NLog;
using Prism.Events;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Identity;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.Exceptions;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Settings;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The database of <see cref="SqliteDatabaseFixture"/> plus a Splitter (device group
    /// Secondary) whose register profiles name the registers the device stand-in holds: device type
    /// signature at 0, serial number at 2, firmware version at 4, data at 100 and 101. The stand-in
    /// runs on 127.0.0.1 at a free port.
    /// </summary>
    public sealed class ModbusDeviceFixture : IDisposable
    {
        /// <summary>
        /// Primary key of the one seeded firmware; every profile AddProfile creates points at it,
        /// and ReadingsFixture adds its profiles to the same firmware.
        /// </summary>
        public const int FirmWareId = 30;
        /// <summary>
        /// Profile with no register code and one point; tests write and read it freely and set its
        /// value before each check, since the device is shared across tests.
        /// </summary>
        public const ushort DataAddress = 100;
        /// <summary>
        /// Seeded exactly like DataAddress, with write permission granted; any refusal of a write
        /// here comes from the device after RefuseWrites, not from the database.
        /// </summary>
        public const ushort RefusedAddress = 101;

        /// <summary>
        /// Order matters: the database must exist before Seed opens a context, and the device must
        /// be started before Seed reads registers 0, 1 and 4 from it.
        /// </summary>
        public ModbusDeviceFixture()
        {
            Database = new SqliteDatabaseFixture();
            Device = new FlowmeterStandIn();
            Device.Start();
            Seed();

            // Threads without a principal of their own get this one, as App sets it at start.
            Principal = new CustomPrincipal();
            // SetThreadPrincipal throws PolicyException once a default principal is set for the
            // domain; a second fixture, such as the one ReadingsFixture builds, lands here, and
            // the first principal stays in force.
            try { AppDomain.CurrentDomain.SetThreadPrincipal(Principal); }
            catch (System.Security.Policy.PolicyException) { }
        }

        public SqliteDatabaseFixture Database { get; }

        public FlowmeterStandIn Device { get; }

        public CustomPrincipal Principal { get; }

        /// <summary>
        /// Read live from register 4 on each access; it equals the seeded firmware version as long
        /// as nothing rewrites that register.
        /// </summary>
        public ushort FirmWareVersion => Device.GetHoldingRegisters(4, 1)[0];

        /// <summary>
        /// All rows go through one context and one SaveChanges, with fixed ids so profiles, codes
        /// and types can refer to each other before saving.
        /// </summary>
        private void Seed()
        {
            using (var db = new SqliteDataAccessService())
            {
                // The group row the device type's DeviceGroupId refers to.
                db.DeviceGroups.Add(new DeviceGroupEntity { Id = (int)DeviceGroupEnum.Secondary, Code = "Secondary", Name = "Вторичные", NameEn = "Secondary" });
                // The signature is the two registers at 0, converted by the Modbus extension into
                // the stored form, so it equals what the service reads from the same registers
                // when it connects.
                var deviceType = new DeviceTypeEntity
                {
                    Id = (int)DeviceTypeEnum.Splitter, Code = "Splitter", Name = "Сплиттер", NameEn = "Splitter", Description = "Сплиттер", DescriptionEn = "Splitter",
                    DeviceGroupId = (int)DeviceGroupEnum.Secondary, Priority = 2,
                    DeviceType = Device.GetHoldingRegisters(0, 2).Convert()
                };
                db.DeviceTypes.Add(deviceType);
                // The firmware links to the device type through its DeviceTypes list, so profiles
                // under FirmWareId belong to the Splitter.
                db.FirmWares.Add(new FirmWareEntity { Id = FirmWareId, Version = FirmWareVersion, Name = "Splitter", DeviceTypes = new List<DeviceTypeEntity> { deviceType } });
                // Each register code a profile names gets its own row, with the enum value as id.
                foreach (var code in new[] { RegisterCodeEnum.DeviceType, RegisterCodeEnum.SerialNumber, RegisterCodeEnum.FirmwareVersion })
                    db.RegisterCodes.Add(new RegisterCodeEntity { Id = (int)code, Code = code.ToString() });
                // Type 2 serves the two-point device type and serial number profiles.
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 2, Code = typeof(uint).FullName });
                // Arguments are id, address, number of points, register type id and code; ids are
                // 1000 plus the address, so they stay distinct.
                AddProfile(db, 1000, 0, 2, 2, RegisterCodeEnum.DeviceType);
                AddProfile(db, 1002, 2, 2, 2, RegisterCodeEnum.SerialNumber);
                AddProfile(db, 1004, 4, 1, 1, RegisterCodeEnum.FirmwareVersion);
                // A null code leaves the data registers to be found by address only.
                AddProfile(db, 1100, DataAddress, 1, 1, null);
                AddProfile(db, 1101, RefusedAddress, 1, 1, null);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Each profile gets one permission row for Operator with read and write; the row reuses
        /// the profile id, so permission ids are as unique as profile ids.
        /// </summary>
        private static void AddProfile(SqliteDataAccessService db, int id, int address, int points, int typeId, RegisterCodeEnum? code)
        {
            db.RegisterProfiles.Add(new RegisterProfileEntity
            {
                Id = id, FirmWareId = FirmWareId, RegisterTypeId = typeId, RegisterCategoryId = 1, Name = "R" + address,
                Address = address, NumberOfPoint = points, RegisterCodeId = (int?)code,
                Permissions = new List<PermissionProfileEntity>
                {
                    new PermissionProfileEntity { Id = id, UserId = SqliteDatabaseFixture.Operator, Read = true, Write = true }
                }
            });
        }

        /// <summary>
        /// The connection setting the screens build for Ethernet, pointed at the stand-in.
        /// </summary>
        public EthernetSettingModel Setting(int? port = null) => new EthernetSettingModel
        {
            Address = "127.0.0.1", Port = port ?? Device.Port, Protocol = ProtocolEnum.TCP, SlaveAddress = 1, Timeout = 3000
        };

        /// <summary>
        /// The device is stopped before the database goes.
        /// </summary>
        public void Dispose()
        {
            Device.Dispose();
            Database.Dispose();
        }
    }

    /// <summary>
    /// xUnit builds one ModbusDeviceFixture for all tests here and runs them one after another, so
    /// values written to the device carry over between tests.
    /// </summary>
    public class ModbusServiceTests : IClassFixture<ModbusDeviceFixture>
    {
        private readonly ModbusDeviceFixture _fixture;

        public ModbusServiceTests(ModbusDeviceFixture fixture)
        {
            _fixture = fixture;
            // The principal is set on the thread that runs the test; the fixture may have been
            // built on another thread.
            Thread.CurrentPrincipal = fixture.Principal;
        }

        /// <summary>
        /// The services as App.RegisterTypes registers them (Prism adds the event aggregator).
        /// </summary>
        private static IModbus Resolve()
        {
            // A new container on each call, so every test gets its own singleton services and none
            // inherits another's connection.
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<IModbus, ModbusService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            return container.Resolve<IModbus>();
        }

        /// <summary>
        /// Connects with the fixture's setting as Operator; on failure the assertion message
        /// carries the inner exception's text.
        /// </summary>
        private async Task<IModbus> ConnectAsync()
        {
            var modbus = Resolve();
            var sqlite = _fixture.Database.Service;
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            // The identity factory ignores its argument and always returns the Operator identity.
            var state = await modbus.ConnectDeviceAsync(_fixture.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
            return modbus;
        }

        private static async Task DisconnectAsync(IModbus modbus)
        {
            await modbus.DisconnectDeviceAsync();
            modbus.Dispose();
        }

        [Fact]
        public async Task ConnectOverTcp_ReadsARegisterTheDeviceHolds()
        {
            // 0x1234 is placed on the device before connecting; the read below must fetch it over
            // TCP.
            _fixture.Device.SetHoldingRegisters(ModbusDeviceFixture.DataAddress, 0x1234);
            var modbus = await ConnectAsync();
            try
            {
                Assert.True(modbus.IsConnected);
                Assert.Equal(ConnectionTypeEnum.OnLine, modbus.ConnectionType);
                // The firmware version the service read while connecting equals register 4 on the
                // device.
                Assert.Equal(_fixture.FirmWareVersion, modbus.ConnectedDevice.Device.FirmWare.Version);

                var register = modbus.ConnectedDevice.GetByAddress(ModbusDeviceFixture.DataAddress);
                var read = await modbus.ReadHoldingRegisterAsync(register);
                Assert.True(read.IsSuccess);
                Assert.Equal((ushort)0x1234, read.Result.Value.Convert<ushort>());
            }
            finally
            {
                await DisconnectAsync(modbus);
            }
            // Checked after finally, so it tests that DisconnectDeviceAsync clears IsConnected.
            Assert.False(modbus.IsConnected);
        }

        [Fact]
        public async Task WrittenRegister_IsReadBack()
        {
            var modbus = await ConnectAsync();
            try
            {
                var register = modbus.ConnectedDevice.GetByAddress(ModbusDeviceFixture.DataAddress);
                // WriteRegister is synchronous; the device's own register is then checked
                // directly, without going through the service.
                Assert.True(modbus.WriteRegister(register, ((ushort)4321).Convert()).IsSuccess);
                Assert.Equal(new ushort[] { 4321 }, _fixture.Device.GetHoldingRegisters(ModbusDeviceFixture.DataAddress, 1));

                // Clearing Value makes the check below depend on the read filling it from the
                // device, not on the value left by the write.
                register.Value = null;
                var read = modbus.ReadHoldingRegister(register);
                Assert.Equal((ushort)4321, read.Result.Value.Convert<ushort>());
            }
            finally
            {
                await DisconnectAsync(modbus);
            }
        }

        [Fact]
        public async Task WriteTheDeviceRefuses_ReportsMissingRights()
        {
            // 0x16 is the device's answer for a register the user may not change.
            _fixture.Device.RefuseWrites(ModbusDeviceFixture.RefusedAddress, 0x16);
            var modbus = await ConnectAsync();
            try
            {
                var register = modbus.ConnectedDevice.GetByAddress(ModbusDeviceFixture.RefusedAddress);
                // The service still sends the write, although the database grants Write; the
                // device answers with the code set by RefuseWrites.
                var promise = modbus.WriteRegister(register, ((ushort)1).Convert());

                Assert.False(promise.IsSuccess);
                var error = Assert.IsType<ModbusServiceException>(promise.InnerException);
                Assert.Equal(ExceptionType.NotRights, error.ExceptionType);
                // The message is the resource text, not the device's raw answer.
                Assert.Equal(Services.Modbus.Properties.Resources.NotRights, error.Message);
            }
            finally
            {
                await DisconnectAsync(modbus);
            }
        }

        [Fact]
        public async Task ReadWriteRegister_WriteTheDeviceRefuses_IsReportedAsFailed()
        {
            _fixture.Device.RefuseWrites(ModbusDeviceFixture.RefusedAddress, 0x16);
            _fixture.Device.SetHoldingRegisters(ModbusDeviceFixture.DataAddress, 0x0505);
            var modbus = await ConnectAsync();
            try
            {
                var read = modbus.ConnectedDevice.GetByAddress(ModbusDeviceFixture.DataAddress);
                var write = modbus.ConnectedDevice.GetByAddress(ModbusDeviceFixture.RefusedAddress);

                // ReadWriteRegister writes 1 to the refused register and reads the data register;
                // the data register holds 0x0505.
                var result = modbus.ReadWriteRegister(read, write, (ushort)1);

                // The refused write is not followed by a read-back reported as its result.
                Assert.False(result.IsSuccess);
                Assert.IsType<ModbusServiceException>(result.InnerException);
            }
            finally
            {
                await DisconnectAsync(modbus);
            }
        }

        /// <summary>
        /// A recorded session of five frames one second apart, the first at <paramref name="start"/>.
        /// </summary>
        private static DiagnosticSessionPlayBackModel Session(DateTime start)
        {
            // Frame n (1 to 5) carries start plus n−1 seconds as DateTime.ToBinary, so frame 4 is
            // at start+3 s and frame 2 at start+1 s.
            var frames = string.Concat(Enumerable.Range(0, 5).Select(i => $"<f n=\"{i + 1}\" d=\"{start.AddSeconds(i).ToBinary()}\"></f>"));
            using (var reader = XmlReader.Create(new StringReader($"<session><frames>{frames}</frames></session>")))
                return DiagnosticSessionPlayBackModel.Create(reader);
        }

        /// <summary>
        /// With 0 ms the frames fall on whole seconds and with 300 ms they fall 300 ms past; in
        /// both cases each target time equals a frame's time exactly.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(300)]
        public void SessionPlayback_GotoBack_LandsOnTheFrameOfTheTargetSecond(int milliseconds)
        {
            var modbus = Resolve();
            try
            {
                var start = new DateTime(2026, 1, 1, 12, 0, 0).AddMilliseconds(milliseconds);
                var broadcast = modbus.Broadcasting;
                // Playback needs no connected device; the session comes from the XML alone.
                broadcast.OpenSession(Session(start));
                Assert.True(broadcast.IsOpen);

                // The player's position setter: a later time goes forward, an earlier one back.
                broadcast.Goto(DirectionEnum.Forward, start.AddSeconds(3));
                Assert.Equal(4, broadcast.CurrentFrame.FrameId);
                broadcast.Goto(DirectionEnum.Back, start.AddSeconds(1));
                Assert.Equal(2, broadcast.CurrentFrame.FrameId);
                broadcast.CloseSession();
            }
            finally
            {
                modbus.Dispose();
            }
        }

        [Fact]
        public async Task DeviceSearch_FindsTheStandIn()
        {
            var modbus = Resolve();
            try
            {
                // The search uses the same setting as a connect and yields one device, named by
                // address and port.
                var found = (await modbus.FindDevicesAsync(_fixture.Setting(), CancellationToken.None)).ToList();

                var device = Assert.Single(found);
                Assert.Equal(DeviceTypeEnum.Splitter, device.DeviceType.Code);
                Assert.Equal($"127.0.0.1:{_fixture.Device.Port}", device.Connection.PortName);
                // A search leaves the service unconnected.
                Assert.False(modbus.IsConnected);
            }
            finally
            {
                modbus.Dispose();
            }
        }
    }
}
