/*
 * Drops and recreates EventDiagPermissions and fills it from the shared lazy device description.
 * For each firmware entry it walks the diagnostic messages of the entry's Key and copies each
 * message's permissions unchanged, Ids included. Reading _device.Value calls the export service if
 * no earlier migration has already done so.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Migrations.Model;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class EventDiagPermissionsMigration : BaseMigration
    {
        /// <summary>
        /// The same Lazy instance that DataBaseMigration gives to every device-based migration.
        /// </summary>
        private Lazy<DeviceDataContract> _device;

        public EventDiagPermissionsMigration(Lazy<DeviceDataContract> device)
        {
            _device = device;
        }

        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // UserId and EventDiagMessageId reference Users and EventDiagMessages, both earlier in
            // the list. Visibility may be only 0 or 1 and defaults to 0. UNIQUE(UserId,
            // EventDiagMessageId) allows one permission row per user and message.
            var sql = @"DROP TABLE IF EXISTS EventDiagPermissions;

                        CREATE TABLE EventDiagPermissions (
                            Id                   INTEGER     PRIMARY KEY,
                            UserId               INTEGER     REFERENCES Users (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            EventDiagMessageId   INTEGER     REFERENCES EventDiagMessages (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            Visibility           INTEGER     CHECK (Visibility = 0 OR Visibility = 1) DEFAULT (0),
                            UNIQUE(UserId, EventDiagMessageId)
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            try
            {
                // With automatic change detection off, AddRange does not rescan every tracked
                // entity on each call across the nested loops. The finally block turns it back on
                // even if the export throws, so later migrations on the shared context get the
                // default.
                DbContext.Configuration.AutoDetectChangesEnabled = false;

                // Only each entry's Key is read. Its value is not used.
                foreach (var firmWare in _device.Value.FirmWares)
                {
                    foreach (var eventDiagMessage in firmWare.Key.EventDiagMessages)
                    {
                        DbContext.EventDiagPermissions.AddRange(eventDiagMessage.EventDiagPermissions.Select(
                            eventDiagPermission => new EventDiagPermissionEntity
                            {
                                Id = eventDiagPermission.Id,
                                UserId = eventDiagPermission.UserId,
                                EventDiagMessageId = eventDiagPermission.EventDiagMessageId,
                                Visibility = eventDiagPermission.Visibility
                            }));
                    }
                }

                // A single SaveChanges writes all collected permissions, together with anything
                // else pending in the shared context.
                DbContext.SaveChanges();
            }
            finally
            {
                DbContext.Configuration.AutoDetectChangesEnabled = true;
            }
        }
    }
}
