/*
 * Recreates the Sessions table, where each row ties a device and a user to a begin date, an
 * optional end date, a connection mode and a description.
 */
namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class SessionsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Deleting a device or user deletes their sessions, which in turn cascades to
            // SessionDetails. Dropping the table loses all existing sessions.
            var sqlCreateTable = $@"DROP TABLE IF EXISTS Sessions;

                        CREATE TABLE Sessions (
                            Id              INTEGER     PRIMARY KEY AUTOINCREMENT,
                            DeviceId        INTEGER     REFERENCES Devices (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            UserId          INTEGER     REFERENCES Users (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            BeginDate       DATETIME NOT NULL,
                            EndDate         DATETIME NULL,
                            ConnectionMode  INTEGER NOT NULL,
                            Description     TEXT (1000)
                        );";

            DbContext.Database.ExecuteSqlCommand(sqlCreateTable);
        }
    }
}
