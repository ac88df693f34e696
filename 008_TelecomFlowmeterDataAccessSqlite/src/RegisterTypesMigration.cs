using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// This table is only created if missing and is never dropped, unlike the other tables.
    /// </summary>
    internal class RegisterTypesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // If the table already holds rows, re-adding an existing Code hits the unique
            // constraint and rolls back.
            var sqlCreateTable = $@"CREATE TABLE IF NOT EXISTS RegisterTypes (
                            Id           INTEGER     PRIMARY KEY,
                            Code         TEXT (50)   NOT NULL UNIQUE ON CONFLICT ROLLBACK
                        );";

            DbContext.Database.ExecuteSqlCommand(sqlCreateTable);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // Register types are fetched from the remote service; a service failure propagates and
            // leaves the table unseeded.
            using (var registerTypesServiceClient = new RegisterTypesServiceClient())
            {
                var registerTypes = registerTypesServiceClient.RegisterTypesGetAll();
                // The service's Ids are kept as they are, because RegisterProfiles.RegisterTypeId
                // uses the same values.
                DbContext.RegisterTypes.AddRange(registerTypes.Select(r => new RegisterTypeEntity
                {
                    Id = r.Id,
                    Code = r.Code,
                }));
            }

            DbContext.SaveChanges();
        }
    }
}
