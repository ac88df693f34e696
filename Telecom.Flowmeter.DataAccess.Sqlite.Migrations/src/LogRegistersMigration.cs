/*
 * Drops and recreates the empty LogRegisters table, which holds per-device entries with old and
 * new register values; no data is exported into it.
 */
using System.Data.Entity;
using System.Data.Entity.Migrations;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class LogRegistersMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // OldValue and NewValue are nullable BLOBs, so either side of an entry may be absent.
            // Rows reference Devices, RegisterProfiles and Users with cascading deletes, so with
            // foreign key enforcement on, removing a user or profile also removes these entries.
            // No UNIQUE constraint prevents duplicate entries.
            var sql = @"DROP TABLE IF EXISTS LogRegisters;

                        CREATE TABLE LogRegisters (
                            Id                   INTEGER      PRIMARY KEY AUTOINCREMENT,
                            DeviceId             INTEGER      REFERENCES Devices (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            EntryDate            DATETIME     NOT NULL,
                            EntryMemoryIndex     INTEGER      NOT NULL,
                            EntryRelativeNum     INTEGER      NOT NULL,
                            Created              DATETIME     NOT NULL,
                            RegisterProfileId    INTEGER      REFERENCES RegisterProfiles (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            OldValue             BLOB,
                            NewValue             BLOB,
                            UserId               INTEGER      REFERENCES Users (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL                            
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }
    }
}
