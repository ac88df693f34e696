/*
 * Recreates the SessionDetails table, an event log per session in which each row has a date, a
 * numeric event type, a name, and optional old and new values.
 */
namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class SessionDetailsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Rows are deleted along with their session and follow its Id if that changes.
            // Dropping the table first discards all stored details.
            var sqlCreateTable = $@"DROP TABLE IF EXISTS SessionDetails;

                        CREATE TABLE SessionDetails (
                            Id              INTEGER     PRIMARY KEY AUTOINCREMENT,
                            SessionId       INTEGER     REFERENCES Sessions (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            EventDate       DATETIME    NOT NULL,
                            EventType       INTEGER     NOT NULL,
                            Name            TEXT (100)  NOT NULL,
                            OldValue        TEXT (50)   NULL,
                            NewValue        TEXT (50)   NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sqlCreateTable);
        }
    }
}
