/*
 * Rebuilds the Units table and copies every quantity from the units service with its Id, Code and
 * both names. The service's Ids are kept because rows in UnitsValues, UnitsDefaults and UnitsModes
 * reference Units by Id.
 */
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// Measured quantities (Units); Code is the UnitsEnum name.
    /// </summary>
    internal class UnitsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Code is unique with ON CONFLICT ROLLBACK. If the service sends two quantities with
            // the same Code, the insert rolls back the transaction and SaveChanges fails.
            var sql = @"DROP TABLE IF EXISTS Units;

                        CREATE TABLE Units (
                            Id      INTEGER     PRIMARY KEY,
                            Code    TEXT (50)   NOT NULL UNIQUE ON CONFLICT ROLLBACK,
                            Name    TEXT (250)  NOT NULL,
                            NameEn  TEXT (250)  NOT NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            using (var client = new UnitsServiceClient())
            {
                DbContext.Units.AddRange(client.UnitsGetAll().Select(T => new UnitsEntity
                {
                    Id = T.Id,
                    Code = T.Code,
                    Name = T.Name,
                    NameEn = T.NameEn
                }));
            }

            DbContext.SaveChanges();
        }
    }
}
