using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommonServiceLocator;
using Prism.Unity;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.Modules.AirCalibration.Services;
using Telecom.Flowmeter.Modules.OilCalculator.ViewModels;
using Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Notification;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The device of <see cref="ModbusDeviceFixture"/> plus ushort registers for the calculator
    /// choice and product (oil calculator, 025) and the scale and offset (path diagnostics, 028),
    /// and a float register for the air calibration's adjust factor (011), from address 600 on.
    /// </summary>
    public sealed class CalibrationModulesFixture : IDisposable
    {
        public static readonly RegisterCodeEnum[] Codes =
        {
            RegisterCodeEnum.CalculatorChoice, RegisterCodeEnum.Product, RegisterCodeEnum.DotsPerPeriod, RegisterCodeEnum.CentralDot,
            RegisterCodeEnum.Calibration_AdjustFactor,
        };

        public CalibrationModulesFixture()
        {
            Modbus = new ModbusDeviceFixture();
            using (var db = new SqliteDataAccessService())
            {
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 3, Code = typeof(float).FullName });
                ushort address = 600;
                int id = 3600;
                foreach (var code in Codes)
                {
                    var points = code == RegisterCodeEnum.Calibration_AdjustFactor ? 2 : 1;
                    db.RegisterCodes.Add(new RegisterCodeEntity { Id = (int)code, Code = code.ToString() });
                    db.RegisterProfiles.Add(new RegisterProfileEntity
                    {
                        Id = id, FirmWareId = ModbusDeviceFixture.FirmWareId, RegisterTypeId = points == 2 ? 3 : 1, RegisterCategoryId = 1,
                        Name = code.ToString(), Address = address, NumberOfPoint = points, RegisterCodeId = (int)code,
                        Permissions = new List<PermissionProfileEntity>
                        {
                            new PermissionProfileEntity { Id = id, UserId = SqliteDatabaseFixture.Operator, Read = true, Write = true }
                        }
                    });
                    Modbus.Device.SetHoldingRegisters(address, new ushort[points]);
                    Addresses[code] = address;
                    address += (ushort)points;
                    id++;
                }
                db.SaveChanges();
            }
        }

        public ModbusDeviceFixture Modbus { get; }

        public Dictionary<RegisterCodeEnum, ushort> Addresses { get; } = new Dictionary<RegisterCodeEnum, ushort>();

        public ushort Get(RegisterCodeEnum code) => Modbus.Device.GetHoldingRegisters(Addresses[code], 1)[0];

        public float GetFloat(RegisterCodeEnum code) => Modbus.Device.GetHoldingRegisters(Addresses[code], 2).Convert().Convert<float>();

        public void Dispose() => Modbus.Dispose();
    }

    /// <summary>
    /// Jobs of the calibration and diagnostics modules over the services as App registers them,
    /// connected to the device stand-in.
    /// </summary>
    [Collection(nameof(DeviceSettingsCollection))]
    public class CalibrationModulesTests : IClassFixture<CalibrationModulesFixture>, IDisposable
    {
        private readonly CalibrationModulesFixture _fixture;
        private readonly IUnityContainer _container;

        public CalibrationModulesTests(CalibrationModulesFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Modbus.Principal;
            _container = ConnectingModulesTests.AppContainer();
            _container.RegisterInstance(new Common.Extensions.UnityContainerExtension(_container));
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocatorAdapter(_container));
            ForgetModbusOfRegisterExtensions();
        }

        private static void ForgetModbusOfRegisterExtensions() =>
            typeof(ModbusEx).GetField("_ModbusService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

        private async Task ConnectAsync()
        {
            var sqlite = _fixture.Modbus.Database.Service;
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            var state = await _container.Resolve<IModbus>().ConnectDeviceAsync(_fixture.Modbus.Setting(), CancellationToken.None, deviceType, _ => new Services.Modbus.Models.IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
        }

        private static async Task Until(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
                await Task.Delay(50);
        }

        public void Dispose()
        {
            var modbus = _container.Resolve<IModbus>();
            try
            {
                if (modbus.IsConnected)
                    modbus.DisconnectDeviceAsync().Wait();
            }
            catch (AggregateException e) when (e.InnerException is MissingMethodException)
            {
                // The diagnostic service answers the disconnect through Dispatcher.Invoke(Action),
                // which Mono's WindowsBase lacks; the link is closed by then.
            }
            modbus.Dispose();
            ForgetModbusOfRegisterExtensions();
        }

        [Fact]
        public async Task ReducedDensity_ChosenProduct_SwitchesTheCalculatorOnAndReachesTheDevice()
        {
            await ConnectAsync();
            var viewModel = _container.Resolve<ReducedDensityViewModel>();

            viewModel.SelectedEnviron = 0x01;
            viewModel.WriteCommand.Execute();

            await Until(() => _fixture.Get(RegisterCodeEnum.Product) == 1);
            Assert.Equal((ushort)1, _fixture.Get(RegisterCodeEnum.CalculatorChoice));
            Assert.Equal((ushort)1, _fixture.Get(RegisterCodeEnum.Product));
        }

        [Fact]
        public async Task ScaleAndOffset_ChangedCentralDot_IsWrittenToTheDevice()
        {
            await ConnectAsync();
            var viewModel = _container.Resolve<ScaleAndOffsetViewModel>();

            viewModel.CentralDotW.Value = (ushort)7;
            viewModel.WriteCommand.Execute();

            var notifications = _container.Resolve<INotificationService>();
            await Until(() => notifications.Messages.Any());
            Assert.Equal((ushort)7, _fixture.Get(RegisterCodeEnum.CentralDot));
            Assert.Contains(notifications.Messages, e => e.Message == Modules.PathDiagnostics.Properties.Resources.RegisterDataSaved);
        }

        [Fact]
        public async Task AirCalibration_ConstantFactor_IsWrittenToTheDeviceAndReadBack()
        {
            await ConnectAsync();
            using (var manager = _container.Resolve<ConstantFactorCalibrationDeviceManager>())
            {
                Assert.True(manager.IsInitiated);
                Assert.True(await manager.WriteRegisters(new ConstantFactorCalibrationDeviceManager.Dto { AdjustFactor = 1.25f }, true));
                Assert.Equal(1.25f, _fixture.GetFloat(RegisterCodeEnum.Calibration_AdjustFactor));

                var read = await manager.ReadRegisters();
                Assert.True(read.IsSuccess);
                Assert.Equal(1.25f, read.Result.AdjustFactor);
            }
        }
    }
}
