/*
 * Drops and recreates the ConfigurationSets table, which holds named BLOB configurations per
 * device type. Nothing is seeded into it.
 */
using System;
using System.Data.Entity.Migrations.Model;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class ConfigurationSetsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // With AUTOINCREMENT, SQLite assigns Ids itself and never reuses them. DeviceTypeId
            // references DeviceTypes, which comes earlier in the migration list.
            var sql = @"DROP TABLE IF EXISTS ConfigurationSets;

                        CREATE TABLE ConfigurationSets (
                            Id                   INTEGER      PRIMARY KEY AUTOINCREMENT,
                            DeviceTypeId         INTEGER      REFERENCES DeviceTypes (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            Name                 TEXT (50)    NOT NULL,
                            Configuration        BLOB         NOT NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // The runner catches this exception, logs a warning and goes on to the next migration.
            throw new NotImplementedException();
        }
    }
}
