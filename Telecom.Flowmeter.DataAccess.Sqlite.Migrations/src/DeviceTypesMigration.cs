/*
 * Recreates the DeviceTypes table in the SQLite database and fills it with every device type
 * returned by a service client. CreateTable drops any existing table, losing its rows, so it must
 * run before ExportData, which inserts into the new table and commits through the same context.
 */
using System;
using System.Data.Entity.Migrations;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class DeviceTypesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Id is an INTEGER PRIMARY KEY without AUTOINCREMENT, so the Ids copied from the
            // service are stored as given. A repeated Code rolls back the whole transaction, not
            // just the failing statement.
            var sql = @"DROP TABLE IF EXISTS DeviceTypes;

                        CREATE TABLE DeviceTypes (
                            Id                  INTEGER     PRIMARY KEY,
                            Code                TEXT (50)   NOT NULL UNIQUE ON CONFLICT ROLLBACK,
                            Name                TEXT (250)  NOT NULL,
                            NameEn              TEXT (250)  NOT NULL,
                            DeviceGroupId       INTEGER     REFERENCES DeviceGroups (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            Priority            INTEGER     NOT NULL,
                            DeviceType          BLOB        NOT NULL,
                            Description         TEXT (500)  NULL,
                            DescriptionEn       TEXT (500)  NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            using (var client = new DeviceTypesServiceClient())
            {
                var deviceTypes = client.DeviceTypesGetAll(null);

                // AddRange enumerates this projection at once, so the entities are tracked before
                // the client is disposed. DeviceType is the Id cast to a 16-bit unsigned value and
                // converted to bytes in machine order: Id 5 gives {0x05, 0x00} on a little-endian
                // host, and the cast keeps only the low 16 bits.
                DbContext.DeviceTypes.AddRange(deviceTypes.Select(T => new DeviceTypeEntity
                {
                    Id = T.Id,
                    Code = T.Code,
                    Name = T.Name,
                    NameEn = T.NameEn,
                    DeviceGroupId = T.DeviceGroupId,
                    Description = T.Description,
                    DescriptionEn = T.DescriptionEn,
                    Priority = T.Priority,
                    DeviceType = BitConverter.GetBytes((UInt16) T.Id)
                }));
            }

            DbContext.SaveChanges();
        }
    }
}
