/*
 * Drops and recreates the DeviceGroups table and fills it with every device group the
 * device-groups web service returns. The service's Ids are kept, so that fixed references such as
 * ArchiveTypes.DeviceGroupId (values 1 and 2) match.
 */
using System.Data;
using System.Data.Entity.Migrations.Model;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class DeviceGroupsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // ON CONFLICT ROLLBACK makes a duplicate Code roll back the whole transaction instead
            // of just failing the statement. A repeated code from the service would therefore make
            // SaveChanges fail.
            var sql = @"DROP TABLE IF EXISTS DeviceGroups;

                        CREATE TABLE DeviceGroups (
                            Id                  INTEGER     PRIMARY KEY,
                            Code                TEXT (50)   NOT NULL UNIQUE ON CONFLICT ROLLBACK,
                            Name                TEXT (250)  NOT NULL,
                            NameEn              TEXT (250)  NOT NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            using (var client = new DataService.DeviceGroupsServiceClient())
            {
                // A service error is not NotImplementedException, so it propagates out of
                // CreateDataBase and stops the run.
                DeviceGroupDataContract[] deviceGroups = client.DeviceGroupsGetAll();

                DbContext.DeviceGroups.AddRange(deviceGroups.Select(deviceGroup => new DeviceGroupEntity()
                {
                    Id = deviceGroup.Id, Code = deviceGroup.Code, Name = deviceGroup.Name, NameEn = deviceGroup.NameEn
                }));
            }

            DbContext.SaveChanges();
        }
    }
}
