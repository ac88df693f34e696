/*
 * Rebuilds the DeviceDataWritingStatuses lookup table and fills it with six fixed statuses, each
 * pairing an enum-derived Code with Russian and English display names. CreateTable drops and
 * recreates the table, so it has to run before ExportData, which inserts all rows and saves them
 * in one call.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class DeviceDataWritingStatusesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Dropping first means any stored status rows are lost on each run. ON CONFLICT
            // ROLLBACK makes a duplicate Code abort the whole transaction, not just the one
            // insert.
            var sqlCreateTable = $@"DROP TABLE IF EXISTS DeviceDataWritingStatuses;

                        CREATE TABLE DeviceDataWritingStatuses (
                            Id          INTEGER PRIMARY KEY,
                            Code        TEXT (50)  NOT NULL UNIQUE ON CONFLICT ROLLBACK,
                            Name        TEXT (50)  NOT NULL,
                            NameEn      TEXT (50)  NOT NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sqlCreateTable);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            var statuses = DbContext.DeviceDataWritingStatuses;

            // Ids are set explicitly and are not in array order: Created is 2 and InProgress is 1.
            // StatusId values in DeviceDataWritingTasks refer to these numbers. Code is the enum
            // member name from ToString, for example "InProgress".
            var deviceDataWritingStatusEntities = new DeviceDataWritingStatusEntity[]
            {
                new()
                {
                    Id = 2,
                    Name = "Создано",
                    NameEn = "Created",
                    Code = DeviceDataWritingStatusEnum.Created.ToString()
                },
                new()
                {
                    Id = 1,
                    Name = "В процессе",
                    NameEn = "In progress",
                    Code = DeviceDataWritingStatusEnum.InProgress.ToString()
                },
                new()
                {
                    Id = 3,
                    Name = "Завершено",
                    NameEn = "Complete",
                    Code = DeviceDataWritingStatusEnum.Complete.ToString()
                },
                new()
                {
                    Id = 4,
                    Name = "Отменено",
                    NameEn = "Canceled",
                    Code = DeviceDataWritingStatusEnum.Canceled.ToString()
                },
                new()
                {
                    Id = 5,
                    Name = "Прервано",
                    NameEn = "Aborted",
                    Code = DeviceDataWritingStatusEnum.Aborted.ToString()
                },
                new()
                {
                    Id = 6,
                    Name = "В ожидании",
                    NameEn = "Waiting",
                    Code = DeviceDataWritingStatusEnum.Waiting.ToString()
                }
            };
            statuses.AddRange(deviceDataWritingStatusEntities);

            // One SaveChanges writes all six rows in a single transaction, so a failure such as a
            // Code clash leaves none of them stored.
            DbContext.SaveChanges();
        }
    }
}
