/*
 * Recreates the EventDiagGroups lookup table and copies every group returned by a service client
 * into it. CreateTable must run first, because it drops the old table and ExportData then inserts
 * into the new one and commits with SaveChanges.
 */
using System.Data.Entity.Migrations;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class EventDiagGroupsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Ids from the service are kept as given, since INTEGER PRIMARY KEY without
            // AUTOINCREMENT accepts explicit values. A repeated Name rolls back the whole
            // transaction.
            var sql = @"DROP TABLE IF EXISTS EventDiagGroups;

                        CREATE TABLE EventDiagGroups (
                            Id            INTEGER     PRIMARY KEY,
                            Name          TEXT (80)   NOT NULL UNIQUE ON CONFLICT ROLLBACK,
                            Description   TEXT (100)  NOT NULL NULL,
                            DescriptionEn TEXT (100)  NOT NULL NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            using (var client = new EventDiagGroupsServiceClient())
            {
                var services = client.EventDiagGroupsGetAll();

                // AddRange enumerates the projection right away, so the entities are tracked
                // before the client is disposed and are saved afterwards.
                DbContext.EventDiagGroups.AddRange(services.Select(T => new EventDiagGroupEntity
                {
                    Description = T.Description,
                    DescriptionEn = T.DescriptionEn,
                    Id = T.Id,
                    Name = T.Name,
                }));
            }

            DbContext.SaveChanges();
        }
    }
}
