/*
 * Drops and recreates the DeviceDataWritingFragments table, which stores BLOB data pieces with
 * their length and creation time, each linked to a writing task. Nothing is seeded into it.
 */
using System;
using System.Data.Entity.Migrations.Model;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class DeviceDataWritingFragmentsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Deleting a task cascades to its fragments. The TaskId index serves lookups by task
            // and the cascade delete. DeviceDataWritingTasks comes before this migration in the
            // list.
            var sql = @"DROP TABLE IF EXISTS DeviceDataWritingFragments;

                        CREATE TABLE DeviceDataWritingFragments (
                            Id      INTEGER     PRIMARY KEY AUTOINCREMENT,
                            TaskId  INTEGER     REFERENCES DeviceDataWritingTasks (Id) ON DELETE CASCADE NOT NULL,
                            Created DATETIME    NOT NULL,
                            Length  INTEGER     NOT NULL,
                            Data    BLOB        NOT NULL
                        );
                        
                        CREATE INDEX DeviceDataWritingFragments_TaskId_Index ON DeviceDataWritingFragments (TaskId);";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // No seed data: the runner logs a warning and continues.
            throw new NotImplementedException();
        }
    }
}
