/*
 * Recreates the EventDirections lookup table and copies every direction returned by a service
 * client into it. CreateTable drops the old table and must precede ExportData, which adds the rows
 * and commits them with SaveChanges.
 */
using System.Data.Entity.Migrations;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class EventDirectionsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // The Ids from the service are stored unchanged because the INTEGER PRIMARY KEY has no
            // AUTOINCREMENT. A duplicate Name rolls back the entire transaction.
            var sql = @"DROP TABLE IF EXISTS EventDirections;

                        CREATE TABLE EventDirections (
                            Id            INTEGER     PRIMARY KEY,
                            Name          TEXT (80)   NOT NULL UNIQUE ON CONFLICT ROLLBACK,
                            Description   TEXT (100)  NOT NULL NULL,
                            DescriptionEn TEXT (100)  NOT NULL NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            using (var client = new EventDirectionsServiceClient())
            {
                var services = client.EventDirectionsGetAll();

                // AddRange walks the projection immediately, so the mapped entities enter the
                // context while the client is still open and are saved after it is disposed.
                DbContext.EventDirections.AddRange(services.Select(T => new EventDirectionEntity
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
