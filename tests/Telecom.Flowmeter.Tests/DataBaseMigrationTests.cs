using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataServer;
using DeviceStandIn;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Identity;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Models;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The template database as DataAccess.Sqlite.Migrations makes it from the data service: CreateDataBase sets the
    /// process-wide |DataDirectory| to the common data folder and writes TemplateDb.data there.
    /// </summary>
    [Collection(nameof(SqliteDatabaseCollection))]
    public class DataBaseMigrationTests
    {
        [Fact]
        public async Task CreateDataBaseMakesTheTemplateFromTheDataServer()
        {
            using (var server = new DataServerStandIn())
            {
                server.Start(new Uri(UpdateDataBaseMigrationServiceTests.DataServiceAddress));
                UpdateDataBaseMigrationServiceTests.ScanClientContracts();
                new DataBaseMigration().CreateDataBase();
            }

            // As App at its first start: the template from the common data folder copied into the
            // user's data folder, then read through DefaultConnection.
            var template = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"RENTERA\SmartStream\App_Data", "TemplateDb.data");
            var userData = Path.Combine(Path.GetTempPath(), "flowmeter-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(userData);
            File.Copy(template, Path.Combine(userData, "Flowmeter.data"));
            AppDomain.CurrentDomain.SetData("DataDirectory", userData);
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            using (var sqlite = container.Resolve<ISqliteAccessService>())
            {
                // The device type whose signature the device stand-in holds at address 0.
                var deviceType = sqlite.DeviceTypes.GetByGroup(DeviceGroupEnum.Secondary).Single();
                Assert.Equal(DeviceTypeEnum.Splitter, deviceType.Code);
                Assert.Equal(258, sqlite.FirmWares.GetByDeviceType(deviceType.Id).Single().Version);
                Assert.Equal(new[] { "Operator" }, sqlite.Users.GetAllByDeviceTypeId(deviceType.Id).Select(_ => _.Login));
                Assert.Equal(UnitsEnum.Distance, sqlite.Units.GetAll().Single().Code);

                var profiles = sqlite.RegisterProfiles.GetAll(4).ToList();
                Assert.Equal(new[] { 0, 2, 4, 100, 101 }, profiles.Select(_ => (int)_.Address));
                Assert.Equal((int)RegisterCodeEnum.SerialNumber, profiles[1].RegisterCodeId);
                Assert.All(profiles, _ => Assert.True(_.Permissions.Single(p => p.UserId == 1).Write));

                // The program finds the device stand-in as that type and connects to it as that user.
                using (var device = new FlowmeterStandIn())
                {
                    device.Start();
                    Thread.CurrentPrincipal = new CustomPrincipal();
                    var setting = new EthernetSettingModel { Address = "127.0.0.1", Port = device.Port, Protocol = ProtocolEnum.TCP, SlaveAddress = 1, Timeout = 3000 };
                    var modbus = ConnectingModulesTests.AppContainer().Resolve<IModbus>();
                    var found = (await modbus.FindDevicesAsync(setting, CancellationToken.None)).Single();
                    var state = await modbus.ConnectDeviceAsync(setting, CancellationToken.None, found.DeviceType, _ => new IdentityModel(sqlite.Users.Get(1), null));
                    Assert.True(state.Result, state.InnerException?.Message);
                    await modbus.DisconnectDeviceAsync();
                    modbus.Dispose();
                }
            }
            Directory.Delete(userData, true);
        }
    }
}
