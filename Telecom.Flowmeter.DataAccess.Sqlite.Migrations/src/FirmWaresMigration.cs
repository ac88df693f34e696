/*
 * Recreates the FirmWares table and the DeviceTypesFirmWares link table, then fills them from the
 * firmware entries of the lazily loaded device contract. Firmware rows are written through the
 * context first. The link rows are then inserted with raw SQL, one row for each device type listed
 * on each firmware.
 */
using System;
using System.Linq;
using System.Text;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;
using Telecom.Flowmeter.DataAccess.Sqlite.Security;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class FirmWaresMigration : BaseMigration
    {
        /// <summary>
        /// Not evaluated until ExportData first reads Value.
        /// </summary>
        private readonly Lazy<DeviceDataContract> _device;
        private readonly ICalculateCrc _calculateCrc;

        public FirmWaresMigration(
            Lazy<DeviceDataContract> device,
            ICalculateCrc calculateCrc)
        {
            _calculateCrc = calculateCrc;
            _device = device;
        }

        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Both tables are dropped and recreated together. The UNIQUE pair rule means a device
            // type and a firmware can be linked only once.
            const string sql = @"DROP TABLE IF EXISTS FirmWares;
                        DROP TABLE IF EXISTS DeviceTypesFirmWares;

                        CREATE TABLE FirmWares (
                            Id                  INTEGER     PRIMARY KEY,
                            MapRegistersCrc     BIGINT      NOT NULL,
                            Version             INTEGER     NOT NULL,
                            Name                TEXT (50)   NOT NULL,
                            Description         TEXT (4000) NULL
                        );
                        
                        CREATE TABLE DeviceTypesFirmWares (
                            DeviceTypeId    INTEGER  REFERENCES DeviceTypes (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            FirmWareId      INTEGER  REFERENCES FirmWares   (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            UNIQUE(DeviceTypeId, FirmWareId)
                        );";
            DbContext.Database.ExecuteSqlCommand(sql);
        }

		public override void ExportData(SqliteDataAccessService DbContext)
        {
            // Each firmware keeps its own Id. MapRegistersCrc is the ICalculateCrc hash over the
            // raw bytes of RegistersMapSum, laid out by BitConverter in machine byte order, then
            // stored as a long.
            DbContext.FirmWares.AddRange(_device.Value.FirmWares.Select(x => new FirmWareEntity
            {
                Id = x.Key.Id,
                Description = x.Key.Description,
                Name = x.Key.Name,
                Version = x.Key.Version,
                MapRegistersCrc = (long)_calculateCrc.CalculateHash(BitConverter.GetBytes(x.Key.RegistersMapSum))
            }));
            DbContext.SaveChanges();

            var sb = new StringBuilder();
            // Runs after the firmware rows are saved, so every FirmWareId in the batch already
            // exists. All INSERT statements reach the database as one command.
            foreach (var firmWareKvp in _device.Value.FirmWares)
                foreach (var deviceType in firmWareKvp.Key.DeviceTypes)
                {
                    sb.Append($"INSERT INTO DeviceTypesFirmWares (DeviceTypeId, FirmWareId) VALUES ({deviceType.Id}, {firmWareKvp.Key.Id});");
                }

            DbContext.Database.ExecuteSqlCommand(sb.ToString());
            DbContext.SaveChanges();
        }
    }
}
