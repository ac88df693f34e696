using System;
using System.IO;
using System.Linq;
using DataServer;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The template database as 008 makes it from the data service: CreateDataBase sets the
    /// process-wide |DataDirectory| to the common data folder and writes TemplateDb.data there.
    /// </summary>
    [Collection(nameof(SqliteDatabaseCollection))]
    public class DataBaseMigrationTests
    {
        [Fact]
        public void CreateDataBaseMakesTheTemplateFromTheDataServer()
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
                Assert.Equal(BitConverter.GetBytes((ushort)1), deviceType.DeviceType);
                Assert.Equal(258, sqlite.FirmWares.GetByDeviceType(1).Single().Version);
                Assert.Equal(new[] { "Operator" }, sqlite.Users.GetAllByDeviceTypeId(1).Select(_ => _.Login));
                Assert.Equal(UnitsEnum.Distance, sqlite.Units.GetAll().Single().Code);

                var profiles = sqlite.RegisterProfiles.GetAll(4).ToList();
                Assert.Equal(new[] { 0, 2, 4, 100, 101 }, profiles.Select(_ => (int)_.Address));
                Assert.Equal((int)RegisterCodeEnum.SerialNumber, profiles[1].RegisterCodeId);
                Assert.All(profiles, _ => Assert.True(_.Permissions.Single(p => p.UserId == 1).Write));
            }
            Directory.Delete(userData, true);
        }
    }
}
