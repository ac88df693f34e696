/*
 * Drops and recreates the empty LogEvents table, which links device log entries to the event
 * lookup tables; nothing is exported into it.
 */
using System.Data.Entity.Migrations;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class LogEventsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Each row references a device and the direction, message, severity and source tables,
            // all with cascading deletes and updates. With foreign key enforcement on, removing
            // any referenced row removes the matching log events. Unlike LogArchives, this table
            // has no UNIQUE constraint, so the same entry can be stored more than once.
            var sql = @"DROP TABLE IF EXISTS LogEvents;

                        CREATE TABLE LogEvents (
                            Id                   INTEGER      PRIMARY KEY AUTOINCREMENT,
                            DeviceId             INTEGER      REFERENCES Devices (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            EntryDate            DATETIME     NOT NULL,
                            EntryMemoryIndex     INTEGER      NOT NULL,
                            EntryRelativeNum     INTEGER      NOT NULL,
                            Created              DATETIME     NOT NULL,
                            EventDirectionId     INTEGER      REFERENCES EventDirections (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            EventMessageId       INTEGER      REFERENCES EventMessages (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            EventSeverityId      INTEGER      REFERENCES EventSeverities (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            EventSourceId        INTEGER      REFERENCES EventSources (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }
    }
}
