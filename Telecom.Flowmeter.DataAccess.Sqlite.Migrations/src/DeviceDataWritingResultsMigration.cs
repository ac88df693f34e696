/*
 * Recreates the DeviceDataWritingResults lookup table and fills it with the five outcomes a device
 * data write can end with. Each outcome carries a Russian and an English display name.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class DeviceDataWritingResultsMigration : BaseMigration
    {
        /// <summary>
        /// Id is given explicitly rather than generated. UNIQUE ON CONFLICT ROLLBACK makes a
        /// duplicate Code roll back the whole enclosing transaction, not just the failing
        /// statement.
        /// </summary>
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            const string sql = @"DROP TABLE IF EXISTS DeviceDataWritingResults;

                        CREATE TABLE DeviceDataWritingResults (
                            Id          INTEGER PRIMARY KEY,
                            Code        TEXT (50)  NOT NULL UNIQUE ON CONFLICT ROLLBACK,
                            Name        TEXT (50)  NOT NULL,
                            NameEn      TEXT (50)  NOT NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        /// <summary>
        /// Список кодов результатов 
        /// </summary>
        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // Ids 1 to 5 are fixed here, and Code stores the enum member's name as text, e.g.
            // DeviceDataWritingResultEnum.Complete becomes "Complete". An enum member without an
            // entry in this list gets no row.
            DbContext.DeviceDataWritingResults.AddRange(new[]
            {
                new DeviceDataWritingResultEntity
                {
                    Id = 1,
                    Name = "Выполнено",
                    NameEn = "Complete",
                    Code = DeviceDataWritingResultEnum.Complete.ToString()
                },
                new DeviceDataWritingResultEntity
                {
                    Id = 2,
                    Name = "Отменено",
                    NameEn = "Canceled",
                    Code = DeviceDataWritingResultEnum.Canceled.ToString()
                },
                new DeviceDataWritingResultEntity
                {
                    Id = 3,
                    Name = "Прервано",
                    NameEn = "Aborted",
                    Code = DeviceDataWritingResultEnum.Aborted.ToString()
                },
                new DeviceDataWritingResultEntity
                {
                    Id = 4,
                    Name = "Просрочен",
                    NameEn = "Overdue",
                    Code = DeviceDataWritingResultEnum.Overdue.ToString()
                },
                new DeviceDataWritingResultEntity
                {
                    Id = 5,
                    Name = "Остановлен",
                    NameEn = "Stopped",
                    Code = DeviceDataWritingResultEnum.Stopped.ToString()
                }
            });

            // All five rows go to the database in a single SaveChanges call, so a conflicting Code
            // rejects the set as a whole.
            DbContext.SaveChanges();
        }
    }
}
