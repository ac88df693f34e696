/*
 * Creates the UnitsModes table and fills it from the local Units table, giving each quantity one
 * mode row set to AsInDevice with no chosen unit value. No service is called, so ExportData finds
 * rows only when Units was filled first; with an empty Units table it adds nothing.
 */
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// The user's choice of unit per quantity: one row per Units row, first shown as in the device.
    /// </summary>
    internal class UnitModesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            var sql = @"DROP TABLE IF EXISTS UnitsModes;

                        CREATE TABLE UnitsModes (
                            Id              INTEGER     PRIMARY KEY AUTOINCREMENT,
                            UnitsId         INTEGER     REFERENCES Units (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            Mode            INTEGER     NOT NULL,
                            UnitsValueId    INTEGER     REFERENCES UnitsValues (Id) ON DELETE SET NULL NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // ToList loads Units into memory before the projection. For example, Units ids 1, 2
            // and 3 give three rows with those UnitsIds, and their Ids are assigned by the
            // database.
            DbContext.UnitsModes.AddRange(DbContext.Units.ToList().Select(T => new UnitsModeEntity
            {
                UnitsId = T.Id,
                Mode = (int)UnitsModeEnum.AsInDevice
            }));

            DbContext.SaveChanges();
        }
    }
}
