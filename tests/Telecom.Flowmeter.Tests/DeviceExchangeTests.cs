using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommonServiceLocator;
using NLog;
using Prism.Events;
using Prism.Unity;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Settings;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// xUnit runs this collection with no other collection in parallel.
    /// </summary>
    [CollectionDefinition(nameof(DeviceExchangeCollection), DisableParallelization = true)]
    public class DeviceExchangeCollection
    {
    }

    /// <summary>
    /// The shared register helpers (Common's WrapperRegister, ModbusHelpers' BaseDeviceManager) as
    /// the screens use them, over one Modbus service built as App registers it and connected to
    /// the device stand-in.
    /// </summary>
    [Collection(nameof(DeviceExchangeCollection))]
    public class DeviceExchangeTests : IClassFixture<ModbusDeviceFixture>, IDisposable
    {
        /// <summary>
        /// The register maps keep the first Modbus service they are given, so every test of this
        /// class uses the same container and service.
        /// </summary>
        private static readonly Lazy<IUnityContainer> Container = new Lazy<IUnityContainer>(Build);

        private readonly ModbusDeviceFixture _fixture;
        private readonly IModbus _modbus;

        public DeviceExchangeTests(ModbusDeviceFixture fixture)
        {
            _fixture = fixture;
            // xUnit builds a new instance for each test, so the fixture's principal is set on the
            // thread before every test.
            Thread.CurrentPrincipal = fixture.Principal;
            // IModbus is a singleton in the lazy container, so every test gets the same service
            // instance.
            _modbus = Container.Value.Resolve<IModbus>();
        }

        private static IUnityContainer Build()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterInstance(new UnityContainerExtension(container));
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<IModbus, ModbusService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            return container;
        }

        private async Task ConnectAsync()
        {
            var sqlite = _fixture.Database.Service;
            // Single throws unless the fixture database holds exactly one splitter type.
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            // The identity factory ignores its argument and always returns the operator with the
            // same password.
            var state = await _modbus.ConnectDeviceAsync(_fixture.Setting(), CancellationToken.None, deviceType, _ => new Services.Modbus.Models.IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
        }

        public void Dispose()
        {
            // The not-connected test has already disconnected, so disconnecting runs only while a
            // connection is open. Wait blocks because Dispose cannot be async.
            if (_modbus.IsConnected)
                _modbus.DisconnectDeviceAsync().Wait();
        }

        public sealed class IdentityDto
        {
            public uint SerialNumber { get; set; }

            public ushort FirmwareVersion { get; set; }
        }

        private sealed class IdentityManager : BaseDeviceManager<IdentityDto>
        {
            public IdentityManager(IModbus modbusService, ILogger logger) : base(modbusService, logger)
            {
                // Each call binds a register code to a DTO property. IsInitiated is set only after
                // the whole map is in place.
                AddRegister(RegisterCodeEnum.SerialNumber, model => model.SerialNumber);
                AddRegister(RegisterCodeEnum.FirmwareVersion, model => model.FirmwareVersion);
                IsInitiated = true;
            }
        }

        [Fact]
        public async Task DeviceManager_ReadsItsRegisterMapAndWritesItBack()
        {
            await ConnectAsync();
            var serial = _fixture.Device.GetHoldingRegisters(2, 2).Convert().Convert<uint>();
            using (var manager = new IdentityManager(_modbus, Container.Value.Resolve<ILogger>()))
            {
                var statuses = new List<ExchangeStatusEnum>();
                manager.ExchangeStatusChanged += (s, e) => statuses.Add(e.Status);

                var read = await manager.ReadRegisters();
                Assert.True(read.IsSuccess, read.InnerException?.Message);
                Assert.Equal(serial, read.Result.SerialNumber);
                Assert.Equal(_fixture.FirmWareVersion, read.Result.FirmwareVersion);

                read.Result.SerialNumber = serial + 1;
                Assert.True(await manager.WriteRegisters(read.Result, false));
                Assert.Equal(serial + 1, _fixture.Device.GetHoldingRegisters(2, 2).Convert().Convert<uint>());
                // A read and a write each raise InProcess first and then their success status, so
                // there are four events in this order.
                Assert.Equal("InProcess, SuccessReaded, InProcess, SuccessWrited", string.Join(", ", statuses));

                // Put the serial number back: the next connection looks the device up by it.
                read.Result.SerialNumber = serial;
                Assert.True(await manager.WriteRegisters(read.Result, false));
            }
        }

        [Fact]
        public async Task DeviceManager_WithoutConnection_ReportsNotConnected()
        {
            await ConnectAsync();
            using (var manager = new IdentityManager(_modbus, Container.Value.Resolve<ILogger>()))
            {
                // The disconnect comes after the manager exists but before the handler is
                // attached. That way only the two not-connected results are recorded.
                await _modbus.DisconnectDeviceAsync();
                var statuses = new List<ExchangeStatusEnum>();
                manager.ExchangeStatusChanged += (s, e) => statuses.Add(e.Status);

                var read = await manager.ReadRegisters();

                // A failed read carries no DTO, so Result is null.
                Assert.False(read.IsSuccess);
                Assert.Null(read.Result);
                Assert.False(await manager.WriteRegisters(new IdentityDto(), false));
                Assert.Equal("NotConnected, NotConnected", string.Join(", ", statuses));
            }
        }

        [Fact]
        public async Task WrapperRegister_WritesAChangedValidValueOnly()
        {
            // WrapperRegister finds the Modbus service through the service locator, as Prism sets it up.
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocatorAdapter(Container.Value));
            _fixture.Device.SetHoldingRegisters(ModbusDeviceFixture.DataAddress, 5);
            await ConnectAsync();
            var wrapper = new WrapperRegister(_modbus.ConnectedDevice.GetByAddress(ModbusDeviceFixture.DataAddress));
            Assert.True(wrapper.IsInit);
            Assert.Equal((ushort)5, wrapper.Value);

            // A value typed by the user (an int here) is held in the register's type.
            wrapper.Value = 77;
            Assert.IsType<ushort>(wrapper.Value);
            Assert.True(wrapper.IsChanged);

            wrapper.IsValid = false;
            // While IsValid is false, Write fails with a FormatException and the device keeps its
            // old value 5.
            var refused = wrapper.Write();
            Assert.False(refused.IsSuccess);
            Assert.IsType<FormatException>(refused.InnerException);
            Assert.Equal(new ushort[] { 5 }, _fixture.Device.GetHoldingRegisters(ModbusDeviceFixture.DataAddress, 1));

            wrapper.IsValid = true;
            var written = wrapper.Write();
            Assert.True(written.IsSuccess, written.InnerException?.Message);
            Assert.Equal(new ushort[] { 77 }, _fixture.Device.GetHoldingRegisters(ModbusDeviceFixture.DataAddress, 1));
            // A successful write clears IsChanged.
            Assert.False(wrapper.IsChanged);
        }
    }
}
