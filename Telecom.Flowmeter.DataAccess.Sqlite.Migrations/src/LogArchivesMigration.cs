/*
 * Drops and recreates the empty LogArchives table, which stores per-device archive entries as
 * BLOBs along with their indexes and numbers; nothing is exported into it.
 */
using System.Data.Entity.Migrations;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class LogArchivesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // UNIQUE(DeviceId, ArchiveTypeId, EntryAbsoluteNum) lets each absolute entry number
            // appear only once per device and archive type, so storing the same entry twice fails.
            // All three references cascade deletes and updates, so with foreign key enforcement
            // on, removing a device, archive type or firmware also removes its archive rows.
            var sql = @"DROP TABLE IF EXISTS LogArchives;

                        CREATE TABLE LogArchives (
                            Id                   INTEGER      PRIMARY KEY AUTOINCREMENT,
                            DeviceId             INTEGER      REFERENCES Devices (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            EntryDate            DATETIME     NOT NULL,
                            EntryMemoryIndex     INTEGER      NOT NULL,
                            EntryRelativeNum     INTEGER      NOT NULL,
                            EntryAbsoluteNum     INTEGER      NOT NULL,
                            Created              DATETIME     NOT NULL,
                            ArchiveTypeId        INTEGER      REFERENCES ArchiveTypes (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            FirmWareId           INTEGER      REFERENCES FirmWares (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            VersionEntry         INTEGER      NOT NULL,
                            Entry                BLOB         NOT NULL,
                            UNIQUE(DeviceId, ArchiveTypeId, EntryAbsoluteNum)
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }
    }
}
