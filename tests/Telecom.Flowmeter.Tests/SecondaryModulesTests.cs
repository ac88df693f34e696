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
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Settings;
using Unity;
using Xunit;
using PulseUart = Telecom.Flowmeter.Modules.Pulse.Components.Settings.Dialogs.UartConfigureNotification;
using SplitterSettings = Telecom.Flowmeter.Modules.Splitter.Components.Settings.Notifications.SettingsConfigureNotification;
using AnalogSlave = Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications.SlaveConfigureNotification;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The device of <see cref="ModbusDeviceFixture"/> plus the secondary modules' port registers
    /// (RS232 from address 600, RS485 with the analog output settings and ranges from 700, the
    /// splitter's master and slave ports from 800), held by the stand-in.
    /// </summary>
    public sealed class SecondaryModulesFixture : IDisposable
    {
        private static readonly (RegisterCodeEnum Code, int TypeId, int Points)[] Registers =
        {
            (RegisterCodeEnum.BaseAddressRS232, 1, 1), (RegisterCodeEnum.BaudRateRS232, 2, 2), (RegisterCodeEnum.ParityRS232, 1, 1), (RegisterCodeEnum.StopBitsRS232, 1, 1),
            (RegisterCodeEnum.BaseAddressRS485, 1, 1), (RegisterCodeEnum.BaudRateRS485, 2, 2), (RegisterCodeEnum.ParityRS485, 1, 1), (RegisterCodeEnum.StopBitsRS485, 1, 1),
            (RegisterCodeEnum.PollSlavePeriod, 1, 1), (RegisterCodeEnum.RegisterSlaveAddress, 1, 1), (RegisterCodeEnum.RegisterSlaveFormat, 1, 1),
            (RegisterCodeEnum.CurrentOutputMode, 1, 1), (RegisterCodeEnum.TestCurrent, 3, 2), (RegisterCodeEnum.MinMeasuredValue, 3, 2), (RegisterCodeEnum.MaxMeasuredValue, 3, 2),
            (RegisterCodeEnum.BaseAddress, 1, 1), (RegisterCodeEnum.BaudRateMaster1, 2, 2), (RegisterCodeEnum.ParityMaster1, 1, 1), (RegisterCodeEnum.StopBitsMaster1, 1, 1),
            (RegisterCodeEnum.WaitSymbolsMaster1, 1, 1), (RegisterCodeEnum.TimeOutMaster1, 1, 1), (RegisterCodeEnum.BaudRateMaster2, 2, 2), (RegisterCodeEnum.ParityMaster2, 1, 1),
            (RegisterCodeEnum.StopBitsMaster2, 1, 1), (RegisterCodeEnum.WaitSymbolsMaster2, 1, 1), (RegisterCodeEnum.TimeOutMaster2, 1, 1), (RegisterCodeEnum.BaudRateSlave, 2, 2),
            (RegisterCodeEnum.ParitySlave, 1, 1), (RegisterCodeEnum.StopBitsSlave, 1, 1), (RegisterCodeEnum.WaitSymbolsSlave, 1, 1),
        };

        public SecondaryModulesFixture()
        {
            Modbus = new ModbusDeviceFixture();
            using (var db = new SqliteDataAccessService())
            {
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 3, Code = typeof(float).FullName });
                ushort address = 600;
                var id = 6000;
                foreach (var (code, typeId, points) in Registers)
                {
                    if (code == RegisterCodeEnum.BaseAddressRS485) address = 700;
                    if (code == RegisterCodeEnum.BaseAddress) address = 800;
                    db.RegisterCodes.Add(new RegisterCodeEntity { Id = (int)code, Code = code.ToString() });
                    db.RegisterProfiles.Add(new RegisterProfileEntity
                    {
                        Id = id, FirmWareId = ModbusDeviceFixture.FirmWareId, RegisterTypeId = typeId, RegisterCategoryId = 1,
                        Name = code.ToString(), Address = address, NumberOfPoint = points, RegisterCodeId = (int)code,
                        Permissions = new List<PermissionProfileEntity> { new PermissionProfileEntity { Id = id, UserId = SqliteDatabaseFixture.Operator, Read = true, Write = true } }
                    });
                    Addresses[code] = address;
                    Modbus.Device.SetHoldingRegisters(address, new ushort[points]);
                    address += (ushort)points;
                    id++;
                }
                db.SaveChanges();
            }
        }

        public ModbusDeviceFixture Modbus { get; }

        public Dictionary<RegisterCodeEnum, ushort> Addresses { get; } = new Dictionary<RegisterCodeEnum, ushort>();

        public void Set(RegisterCodeEnum code, params ushort[] values) => Modbus.Device.SetHoldingRegisters(Addresses[code], values);

        public ushort[] Get(RegisterCodeEnum code, int points = 1) => Modbus.Device.GetHoldingRegisters(Addresses[code], (ushort)points);

        public void Dispose() => Modbus.Dispose();
    }

    /// <summary>
    /// The port settings of the secondary modules (Pulse 029, Analog 013, Splitter 034) read from and written to
    /// the device stand-in through their configuration notifications, as the settings dialogs do.
    /// The dialogs themselves confirm a write with a MessageBox, which Mono lacks.
    /// </summary>
    [Collection(nameof(DeviceSettingsCollection))]
    public class SecondaryModulesTests : IClassFixture<SecondaryModulesFixture>, IDisposable
    {
        private readonly SecondaryModulesFixture _fixture;
        private readonly IModbus _modbus;

        public SecondaryModulesTests(SecondaryModulesFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Modbus.Principal;
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            // The register maps of the device managers find the Modbus service through it.
            container.RegisterInstance(new Common.Extensions.UnityContainerExtension(container));
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<IModbus, ModbusService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            _modbus = container.Resolve<IModbus>();
        }

        private async Task ConnectAsync()
        {
            var sqlite = _fixture.Modbus.Database.Service;
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            var state = await _modbus.ConnectDeviceAsync(_fixture.Modbus.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
        }

        public void Dispose()
        {
            if (_modbus.IsConnected)
                _modbus.DisconnectDeviceAsync().Wait();
            _modbus.Dispose();
        }

        [Fact]
        public async Task PulseUart_IsReadFromTheDeviceAndWrittenBack()
        {
            _fixture.Set(RegisterCodeEnum.BaseAddressRS232, 17);
            _fixture.Set(RegisterCodeEnum.BaudRateRS232, BitConverter.GetBytes(19200u).Convert());
            _fixture.Set(RegisterCodeEnum.ParityRS232, 1);
            _fixture.Set(RegisterCodeEnum.StopBitsRS232, 2);
            await ConnectAsync();

            using (var read = new PulseUart(_modbus, LogManager.GetCurrentClassLogger()))
            {
                Assert.True(await read.ReadFromDevice());
                Assert.Equal((ushort?)17, read.ResultModel.BusAddress);
                Assert.Equal((uint?)19200, read.ResultModel.BaudRate);
                Assert.Equal((ushort?)1, read.ResultModel.Parity);
                Assert.Equal((ushort?)2, read.ResultModel.StopBit);

                using (var write = new PulseUart(_modbus, LogManager.GetCurrentClassLogger(), read.ResultModel))
                {
                    write.Model.BusAddress = 5;
                    write.Model.BaudRate = 115200;
                    write.IsValid = true;
                    Assert.True(await write.WriteToDevice());
                    Assert.Equal(new ushort[] { 5 }, _fixture.Get(RegisterCodeEnum.BaseAddressRS232));
                    Assert.Equal(115200u, _fixture.Get(RegisterCodeEnum.BaudRateRS232, 2).Convert().Convert<uint>());
                    Assert.Equal((ushort?)5, read.ResultModel.BusAddress);
                }
            }
        }

        [Fact]
        public async Task AnalogSlave_WithItsRange_IsReadAndAnInvalidOneIsNotWritten()
        {
            _fixture.Set(RegisterCodeEnum.BaseAddressRS485, 3);
            _fixture.Set(RegisterCodeEnum.BaudRateRS485, BitConverter.GetBytes(9600u).Convert());
            _fixture.Set(RegisterCodeEnum.MaxMeasuredValue, BitConverter.GetBytes(250.5f).Convert());
            await ConnectAsync();

            using (var slave = new AnalogSlave(_modbus, LogManager.GetCurrentClassLogger()))
            {
                Assert.True(await slave.ReadFromDevice());
                Assert.Equal((ushort?)3, slave.Model.BusAddress);
                Assert.Equal((uint?)9600, slave.Model.BaudRate);
                Assert.Equal((float?)250.5f, slave.Model.MaxValue);

                slave.Model.BusAddress = 9;
                slave.IsValid = false;
                Assert.False(await slave.WriteToDevice());
                Assert.Equal(new ushort[] { 3 }, _fixture.Get(RegisterCodeEnum.BaseAddressRS485));
            }
        }

        [Fact]
        public async Task SplitterSettings_AreReadAndAWriteTheDeviceRefusesFails()
        {
            _fixture.Set(RegisterCodeEnum.BaseAddress, 7);
            _fixture.Set(RegisterCodeEnum.BaudRateMaster2, BitConverter.GetBytes(57600u).Convert());
            _fixture.Set(RegisterCodeEnum.TimeOutMaster1, 300);
            await ConnectAsync();

            using (var read = new SplitterSettings(_modbus, LogManager.GetCurrentClassLogger()))
            {
                Assert.True(read.IsInitiated);
                Assert.True(await read.ReadFromDevice());
                Assert.Equal((ushort?)7, read.ResultModel.BusAddress);
                Assert.Equal((uint?)57600, read.ResultModel.Master2BaudRate);
                Assert.Equal((ushort?)300, read.ResultModel.Master1TimeOut);

                using (var write = new SplitterSettings(_modbus, LogManager.GetCurrentClassLogger(), read.ResultModel))
                {
                    write.Model.BusAddress = 8;
                    write.IsValid = true;
                    _fixture.Modbus.Device.RefuseWrites(_fixture.Addresses[RegisterCodeEnum.BaseAddress], 4);
                    Assert.False(await write.WriteToDevice());
                    Assert.Equal(new ushort[] { 7 }, _fixture.Get(RegisterCodeEnum.BaseAddress));
                    Assert.Equal((ushort?)7, read.ResultModel.BusAddress);
                }
            }
        }
    }
}
