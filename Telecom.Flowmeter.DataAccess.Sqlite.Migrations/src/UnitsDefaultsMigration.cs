/*
 * Rebuilds UnitsDefaults and copies every default row that the units service returns, keeping the
 * service's Ids along with the firmware, quantity and unit value ids. CreateTable drops and
 * recreates the table, so it must run before ExportData. All foreign keys cascade, so removing a
 * firmware, quantity or unit value removes its defaults.
 */
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// The unit each firmware uses for a quantity.
    /// </summary>
    internal class UnitsDefaultsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            var sql = @"DROP TABLE IF EXISTS UnitsDefaults;

                        CREATE TABLE UnitsDefaults (
                            Id              INTEGER     PRIMARY KEY,
                            FirmWareId      INTEGER     REFERENCES FirmWares (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            UnitsId         INTEGER     REFERENCES Units (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            UnitsValueId    INTEGER     REFERENCES UnitsValues (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // The service array is read and turned into entities inside the using. SaveChanges
            // runs after the client is disposed, and a failed service call throws before anything
            // is saved.
            using (var client = new UnitsServiceClient())
            {
                DbContext.UnitsDefaults.AddRange(client.UnitsGetAllDefault().Select(T => new UnitsDefaultEntity
                {
                    Id = T.Id,
                    FirmWareId = T.FirmWareId,
                    UnitsId = T.UnitsId,
                    UnitsValueId = T.UnitsValueId
                }));
            }

            DbContext.SaveChanges();
        }
    }
}
