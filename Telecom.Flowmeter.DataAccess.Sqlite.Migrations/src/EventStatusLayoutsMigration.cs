/*
 * Drops and recreates EventStatusLayouts and fills it with every layout the event-status-layouts
 * web service returns, copying Ids and foreign keys unchanged.
 */
using System.Data;
using System.Data.Entity.Migrations.Model;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class EventStatusLayoutsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Each row links one bit position of an event message to a severity.
            // UNIQUE(EventMessageId, BitPosition) allows one row per bit of a message: a message
            // may have bits 0 and 1, but not bit 0 twice. EventMessages and EventSeverities come
            // earlier in the migration list.
            var sql = @"DROP TABLE IF EXISTS EventStatusLayouts;

                        CREATE TABLE EventStatusLayouts (
                            Id                  INTEGER     PRIMARY KEY,
                            BitPosition         INTEGER     NOT NULL,
                            EventMessageId      INTEGER     REFERENCES EventMessages (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            EventSeverityId     INTEGER     REFERENCES EventSeverities (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            UNIQUE(EventMessageId, BitPosition)
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            try
            {
                // Change detection is off for the bulk AddRange. The finally block restores it so
                // later migrations using the same context see the default.
                DbContext.Configuration.AutoDetectChangesEnabled = false;

                using (var client = new EventStatusLayoutsServiceClient())
                {
                    // A service error is not NotImplementedException, so CreateDataBase prints and
                    // rethrows it, stopping the remaining migrations.
                    var eventStatusLayouts = client.EventStatusLayoutsGetAll();

                    DbContext.EventStatusLayouts.AddRange(eventStatusLayouts.Select(eventStatusLayout =>
                        new EventStatusLayoutEntity
                        {
                            Id = eventStatusLayout.Id,
                            BitPosition = eventStatusLayout.BitPosition,
                            EventMessageId = eventStatusLayout.EventMessageId,
                            EventSeverityId = eventStatusLayout.EventSeverityId
                        }));
                }

                DbContext.SaveChanges();
            }
            finally
            {
                DbContext.Configuration.AutoDetectChangesEnabled = true;
            }
        }
    }
}
