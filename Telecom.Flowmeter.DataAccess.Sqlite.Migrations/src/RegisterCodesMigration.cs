/*
 * Recreates the RegisterCodes table and fills it from RegisterCodeEnum, one row per member name,
 * so register codes can be stored as foreign keys.
 */
using System;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class RegisterCodesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            var sqlCreateTable = $@"DROP TABLE IF EXISTS RegisterCodes;

                        CREATE TABLE RegisterCodes (
                            Id              INTEGER     PRIMARY KEY NOT NULL,
                            Code            TEXT (250)  NOT NULL,
                            Description     TEXT (1000)
                        );";

            DbContext.Database.ExecuteSqlCommand(sqlCreateTable);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            try
            {
                // Change detection is off during the bulk insert and is restored in finally, even
                // if saving throws.
                DbContext.Configuration.AutoDetectChangesEnabled = false;

                // Each name becomes a row whose Id is the member's numeric value, so a member Foo
                // = 7 gives Id 7 and Code "Foo". Two names sharing one value would produce
                // duplicate keys. Description stays null.
                var regCodes = Enum.GetNames(typeof(RegisterCodeEnum));
                // код регистра (ключ)
                DbContext.RegisterCodes.AddRange(regCodes.Select(name => new RegisterCodeEntity { Id = (int)Enum.Parse(typeof(RegisterCodeEnum), name), Code = name }));
                DbContext.SaveChanges();
            }
            finally
            {
                DbContext.Configuration.AutoDetectChangesEnabled = true;
            }
        }
    }
}
