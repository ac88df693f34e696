/*
 * Recreates the EventSources lookup table and copies every source returned by a service client
 * into it. CreateTable drops any previous table, so it runs before ExportData, which adds the rows
 * and commits them through the same context.
 */
using System.Data.Entity.Migrations;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class EventSourcesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Because the INTEGER PRIMARY KEY has no AUTOINCREMENT, the Ids coming from the
            // service are kept. A Name that appears twice rolls back the whole transaction.
            var sql = @"DROP TABLE IF EXISTS EventSources;

                        CREATE TABLE EventSources (
                            Id            INTEGER     PRIMARY KEY,
                            Name          TEXT (80)   NOT NULL UNIQUE ON CONFLICT ROLLBACK,                            
                            Description   TEXT (100)  NOT NULL NULL,
                            DescriptionEn TEXT (100)  NOT NULL NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            using (var client = new EventSourcesServiceClient())
            {
                var services = client.EventSourcesGetAll();

                // AddRange consumes the projection at once, so the entities are in the context
                // before the client is disposed, and they are committed by SaveChanges after the
                // block.
                DbContext.EventSources.AddRange(services.Select(T => new EventSourceEntity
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
