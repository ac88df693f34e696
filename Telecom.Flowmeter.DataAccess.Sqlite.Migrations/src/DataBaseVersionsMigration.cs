/*
 * Builds the DataBaseVersions table and writes one row recording which database version this
 * SQLite file carries. The hash and creation time come from a version passed to the constructor
 * when one is given. Otherwise they come from the release service's current SQLite database.
 * CreateTable drops any existing table, so after a fresh run the row written by ExportData is the
 * only one.
 */
using System;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// Конфигурация таблицы DataBaseVersions.
    /// </summary>
    internal class DataBaseVersionsMigration : BaseMigration
    {
        /// <summary>
        /// When set, ExportData writes this value and does not contact the release service.
        /// </summary>
        private Guid? _fixedVersion;

        public DataBaseVersionsMigration(Guid? fixedVersion = null)
        {
            _fixedVersion = fixedVersion;
        }

        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            const string sql = @"DROP TABLE IF EXISTS DataBaseVersions;

                        CREATE TABLE DataBaseVersions (
                            Id          INTEGER     PRIMARY KEY AUTOINCREMENT,
                            Created     DATETIME    NOT NULL,
                            Hash        TEXT (50)   NOT NULL
                        );";
            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // Fixed version: the Guid's string form becomes Hash and the local current time
            // becomes Created.
            if (_fixedVersion != null)
            {
                DbContext.DataBaseVersions.Add(new DataBaseVersionEntity
                {
                    Hash = _fixedVersion.ToString(),
                    Created = DateTime.Now
                });
                DbContext.SaveChanges();
                return;
            }

            // The client is disposed when the block ends, including when the exception below is
            // thrown.
            using (var releaseService = new ReleaseServiceClient())
            {
                var database = releaseService.GetActualSqliteDataBase();

                if (database == null) throw new Exception("Не найдена база данных.");

                DbContext.DataBaseVersions.Add(new DataBaseVersionEntity
                {
                    Hash = database.DataBaseVersion.Hash.ToString(),
                    Created = database.DataBaseVersion.Created
                });
                DbContext.SaveChanges();
            }
        }
    }
}
