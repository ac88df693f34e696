using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using DataServer;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;
using Telecom.Flowmeter.Services.UpdateDataBaseMigration;
using Telecom.Flowmeter.Services.UpdateDataBaseMigration.Enums;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    public class UpdateDataBaseMigrationServiceTests : IClassFixture<SqliteDatabaseFixture>
    {
        /// <summary>Base address of the data-service endpoints in App.config.</summary>
        internal const string DataServiceAddress = "http://127.0.0.1:8733/DataService/";

        private readonly SqliteDatabaseFixture _db;

        public UpdateDataBaseMigrationServiceTests(SqliteDatabaseFixture db)
        {
            _db = db;
        }

        /// <summary>
        /// Mono's WCF finds the contract of a configured endpoint by scanning the types of every
        /// loaded assembly; an assembly whose WPF types do not load here fails that scan once and
        /// is skipped afterwards.
        /// </summary>
        internal static void ScanClientContracts()
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    new ReleaseServiceClient().Abort();
                    break;
                }
                catch (ReflectionTypeLoadException) when (attempt < 100)
                {
                }
            }
        }

        /// <summary>The service as App registers it, over the fixture's SqliteAccessService.</summary>
        private IUpdateDataBaseMigrationService CreateService()
        {
            ScanClientContracts();
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterInstance(_db.Service);
            container.RegisterSingleton<IUpdateDataBaseMigrationService, UpdateDataBaseMigrationService>();
            return container.Resolve<IUpdateDataBaseMigrationService>();
        }

        [Fact]
        public async Task UpdateDataBaseAddsTheServersDeviceTypesAndFirmWaresAndItsVersion()
        {
            using (var server = new DataServerStandIn())
            {
                server.Start(new Uri(DataServiceAddress));
                var update = CreateService();
                Assert.True(await update.HasActualDataBase());

                var state = await update.UpdateDataBase();

                Assert.Equal(UpdateStateEnum.UpdateDateBase, state.State);
                var sqlite = _db.Service;
                Assert.Equal(server.Data.Release.Hash, sqlite.DataBaseVersions.GetDataBaseVersion().Hash);
                Assert.Equal(2, sqlite.DeviceTypes.Get(800).DeviceGroupId);
                var firmWare = sqlite.FirmWares.Get(3);
                Assert.Equal(200, firmWare.Version);
                Assert.Equal(800, firmWare.DeviceTypes.Single().Id);
                // The CRC of the register map sum, as DataAccess.Sqlite.Migrations FirmWaresMigration stamps it and the
                // connection check (Services.Modbus) compares it with the device's.
                Assert.Equal(2578131326L, firmWare.MapRegistersCrc);
                Assert.Equal(new[] { 1, 2 }, sqlite.FirmWares.GetByDeviceType(100).Select(_ => _.Id).OrderBy(_ => _));
                // The rows already there (seeded firmware 20) stay.
                Assert.Equal(SqliteDatabaseFixture.DeviceTypeId, sqlite.FirmWares.Get(SqliteDatabaseFixture.FirmWareId).DeviceTypes.Single().Id);

                // Now the versions match: nothing left to update.
                Assert.False(await update.HasActualDataBase());
                Assert.Equal(UpdateStateEnum.NoUpdate, (await update.UpdateDataBase()).State);
            }
        }

        [Fact]
        public async Task UpdateDataBaseReportsAnErrorWhenTheServerDoesNotAnswer()
        {
            var update = CreateService();
            var before = _db.Service.DataBaseVersions.GetDataBaseVersion()?.Hash;

            var state = await update.UpdateDataBase();

            Assert.Equal(UpdateStateEnum.Error, state.State);
            Assert.Equal(before, _db.Service.DataBaseVersions.GetDataBaseVersion()?.Hash);
            await Assert.ThrowsAnyAsync<CommunicationException>(() => update.HasActualDataBase());
        }
    }
}
