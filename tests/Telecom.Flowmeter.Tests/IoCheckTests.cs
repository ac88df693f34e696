using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Events;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Identity;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Modules.IoCheck.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Settings;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The device of <see cref="ModbusDeviceFixture"/> plus the configuration register of serial
    /// port 1 (the I/O check's RS485 port 1) at address 553, held by the stand-in.
    /// </summary>
    public sealed class IoCheckFixture : IDisposable
    {
        public const ushort SerialPort1Address = 553;

        public IoCheckFixture()
        {
            Modbus = new ModbusDeviceFixture();
            using (var db = new SqliteDataAccessService())
            {
                var code = RegisterCodeEnum.Field_RS485Port1Config;
                db.RegisterCodes.Add(new RegisterCodeEntity { Id = (int)code, Code = code.ToString() });
                db.RegisterProfiles.Add(new RegisterProfileEntity
                {
                    Id = 7000, FirmWareId = ModbusDeviceFixture.FirmWareId, RegisterTypeId = 1, RegisterCategoryId = 1,
                    Name = code.ToString(), Address = SerialPort1Address, NumberOfPoint = 1, RegisterCodeId = (int)code,
                    Permissions = new List<PermissionProfileEntity> { new PermissionProfileEntity { Id = 7000, UserId = SqliteDatabaseFixture.Operator, Read = true, Write = true } }
                });
                db.SaveChanges();
            }
            Modbus.Device.SetHoldingRegisters(SerialPort1Address, new ushort[1]);
        }

        public ModbusDeviceFixture Modbus { get; }

        public void Dispose() => Modbus.Dispose();
    }

    /// <summary>
    /// The I/O check (021). Every port view model derives from PortViewModel, which holds its
    /// wiring picture as a WPF DrawingImage (PresentationCore, which Mono lacks), so no port view
    /// model loads here; the tests cover the register mapping the ports are built on, against the
    /// device stand-in.
    /// </summary>
    [Collection(nameof(DeviceSettingsCollection))]
    public class IoCheckTests : IClassFixture<IoCheckFixture>, IDisposable
    {
        private readonly IoCheckFixture _fixture;
        private readonly IModbus _modbus;

        public IoCheckTests(IoCheckFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Modbus.Principal;
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterInstance(new Common.Extensions.UnityContainerExtension(container));
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<IModbus, ModbusService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            _modbus = container.Resolve<IModbus>();
        }

        public void Dispose()
        {
            if (_modbus.IsConnected)
                _modbus.DisconnectDeviceAsync().Wait();
            _modbus.Dispose();
        }

        public ushort PortConfig { get; set; }

        [Fact]
        public async Task PortMapping_TakesTheConnectedDevicesPortRegisterAndRefusesAPortItLacks()
        {
            var sqlite = _fixture.Modbus.Database.Service;
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            var state = await _modbus.ConnectDeviceAsync(_fixture.Modbus.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);

            var mapping = new RegisterMapping(_modbus, RegisterCodeEnum.Field_RS485Port1Config, Accessor.Dynamic().From(() => PortConfig));
            Assert.Same(_modbus.ConnectedDevice.GetByAddress(IoCheckFixture.SerialPort1Address), mapping.DeviceRegister);
            Assert.Equal(IoCheckFixture.SerialPort1Address, mapping.Address);
            // The bytes prepared for a write stay apart from what the device register shows, so a
            // refused write can put the shown value back.
            mapping.MemoryRegister.Value = new byte[] { 1, 0 };
            Assert.NotEqual(mapping.MemoryRegister.Value, mapping.DeviceRegister.Value);

            Assert.Throws<ArgumentNullException>(() => new RegisterMapping(_modbus, RegisterCodeEnum.Field_RS485Port2Config, Accessor.Dynamic().From(() => PortConfig)));
        }
    }
}
