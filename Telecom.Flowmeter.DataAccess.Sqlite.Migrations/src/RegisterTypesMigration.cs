/*
 * Creates RegisterTypes only if it is absent and tops it up from the register types service,
 * adding each type whose Id is not yet stored. Repeated runs therefore keep existing rows.
 */
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class RegisterTypesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // ExportData adds only the types whose Id is not stored yet; a stored Code under
            // another Id would still hit the unique constraint and roll back.
            var sqlCreateTable = $@"CREATE TABLE IF NOT EXISTS RegisterTypes (
                            Id           INTEGER     PRIMARY KEY,
                            Code         TEXT (50)   NOT NULL UNIQUE ON CONFLICT ROLLBACK
                        );";

            DbContext.Database.ExecuteSqlCommand(sqlCreateTable);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // The service client is disposed after the fetch, by which point the new entities are
            // already in the context.
            using (var registerTypesServiceClient = new RegisterTypesServiceClient())
            {
                var registerTypes = registerTypesServiceClient.RegisterTypesGetAll();
                // Existing Ids are loaded into memory once, so the filter below checks a list
                // instead of querying per type. If the service list repeats a new Id, that Id is
                // still added twice.
                var existingIds = DbContext.RegisterTypes.Select(t => t.Id).ToList();
                DbContext.RegisterTypes.AddRange(registerTypes.Where(r => !existingIds.Contains(r.Id)).Select(r => new RegisterTypeEntity
                {
                    Id = r.Id,
                    Code = r.Code,
                }));
            }

            DbContext.SaveChanges();
        }
    }
}
