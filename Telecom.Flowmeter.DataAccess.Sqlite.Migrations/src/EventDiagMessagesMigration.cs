/*
 * Recreates the EventDiagMessages table and fills it with the diagnostic messages of each firmware
 * held by a lazily created device contract. The constructor stores the Lazy; ExportData's first
 * read of Value builds the contract, and later reads reuse it. The rows reference FirmWares,
 * EventDiagGroups and EventSeverities, so with foreign key enforcement on, those rows must exist
 * when SaveChanges runs.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class EventDiagMessagesMigration : BaseMigration
    {
        private Lazy<DeviceDataContract> _device;

        public EventDiagMessagesMigration(Lazy<DeviceDataContract> device)
        {
            _device = device;
        }

        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // The four-column UNIQUE constraint rejects a second message with the same firmware,
            // group, severity and bit position, which makes SaveChanges fail.
            var sql = @"DROP TABLE IF EXISTS EventDiagMessages;

                        CREATE TABLE EventDiagMessages (
                            Id                  INTEGER     PRIMARY KEY,
                            FirmWareId          INTEGER     REFERENCES FirmWares (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            EventDiagGroupId    INTEGER     REFERENCES EventDiagGroups (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            EventSeverityId     INTEGER     REFERENCES EventSeverities (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            Name                TEXT (80)   NOT NULL,
                            BitPosition         INTEGER     NOT NULL,
                            Description         TEXT (100)  NULL,
                            DescriptionEn       TEXT (100)  NULL,
                            UNIQUE(FirmWareId, EventDiagGroupId, EventSeverityId, BitPosition)
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            try
            {
                // Turning off automatic change detection skips DetectChanges passes during the
                // bulk adds and in SaveChanges. Added entities are still tracked as Added, so they
                // are still inserted.
                DbContext.Configuration.AutoDetectChangesEnabled = false;
                // Each Key in FirmWares holds one firmware with its messages. Messages from all
                // firmwares are queued and then written by one SaveChanges call.
                foreach (var firmWare in _device.Value.FirmWares)
                {
                    var fw = firmWare.Key;
                    DbContext.EventDiagMessages.AddRange(fw.EventDiagMessages
                        .Select(T => new EventDiagMessageEntity
                        {
                            FirmWareId = T.FirmWareId,
                            BitPosition = T.BitPosition,
                            DescriptionEn = T.DescriptionEn,
                            Description = T.Description,
                            EventDiagGroupId = T.EventDiagGroupId,
                            EventSeverityId = T.EventSeverityId,
                            Id = T.Id,
                            Name = T.Name
                        }));
                }

                DbContext.SaveChanges();
            }
            finally
            {
                // This is restored in finally, so the shared context returns to its default
                // setting even when the export throws.
                DbContext.Configuration.AutoDetectChangesEnabled = true;
            }
        }
    }
}
