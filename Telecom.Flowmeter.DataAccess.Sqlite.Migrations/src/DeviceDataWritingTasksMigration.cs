/*
 * Recreates an empty DeviceDataWritingTasks table whose rows link a device to a status, an
 * optional result and a launch type, with timing fields and two blob columns.
 */
namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class DeviceDataWritingTasksMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Dropping discards stored tasks. AUTOINCREMENT stops Ids from being reused after
            // deletes. Deleting a device removes its tasks. The status, result and launch-type Ids
            // must already exist, but SQLite checks this only when foreign keys are switched on.
            // Interval is required, while BeginTime and EndTime may be empty.
            var sqlCreateTable = $@"DROP TABLE IF EXISTS DeviceDataWritingTasks;

                        CREATE TABLE DeviceDataWritingTasks (
                            Id              INTEGER     PRIMARY KEY AUTOINCREMENT,
                            DeviceId        INTEGER     REFERENCES Devices (Id) ON DELETE CASCADE NOT NULL,
                            StatusId        INTEGER     REFERENCES DeviceDataWritingStatuses (Id) NOT NULL,
                            ResultId        INTEGER     REFERENCES DeviceDataWritingResults (Id) NULL,
                            LaunchTypeId    INTEGER     REFERENCES DeviceDataWritingLaunchTypes (Id) NOT NULL,
                            Registers       BLOB        NULL,
                            PathNumbers     BLOB        NULL,
                            Name            TEXT (250)  NOT NULL,
                            Description     TEXT (1000) NULL,
                            Created         DATETIME    NOT NULL,
                            Interval        INTEGER     NOT NULL,
                            BeginTime       DATETIME,
                            EndTime         DATETIME                           
                        );";

            DbContext.Database.ExecuteSqlCommand(sqlCreateTable);
        }
    }
}
