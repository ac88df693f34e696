/*
 * Creates the DeviceDataWritingLaunchTypes lookup table and seeds it with two launch modes,
 * storing each DeviceDataWritingLaunchTypeEnum member name as Code. CreateTable drops and rebuilds
 * the table, so it has to run before ExportData.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class DeviceDataWritingLaunchTypesMigration : BaseMigration
    {
        /// <summary>
        /// Lookup table of the launch modes for device data write jobs.
        /// </summary>
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Dropping first makes the step repeatable but discards existing rows; a duplicate
            // Code rolls back the whole transaction.
            const string sql = @"DROP TABLE IF EXISTS DeviceDataWritingLaunchTypes;

                        CREATE TABLE DeviceDataWritingLaunchTypes (
                            Id          INTEGER PRIMARY KEY,
                            Code        TEXT (50)  NOT NULL UNIQUE ON CONFLICT ROLLBACK,
                            Name        TEXT (50)  NOT NULL,
                            NameEn      TEXT (50)  NOT NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // Code holds the enum member's name, so renaming a member changes the stored text.
            DbContext.DeviceDataWritingLaunchTypes.AddRange(new[]
            {
                new DeviceDataWritingLaunchTypeEntity
                {
                    // Ids are fixed and need to stay stable, since other data can refer to them.
                    Id = 1,
                    Name = "Запустить немедленно",
                    NameEn = "Launch now",
                    Code = DeviceDataWritingLaunchTypeEnum.LaunchNow.ToString()
                },
                new DeviceDataWritingLaunchTypeEntity
                {
                    Id = 2,
                    Name = "Запустить через",
                    NameEn = "Launch with delay",
                    Code = DeviceDataWritingLaunchTypeEnum.LaunchWithDelay.ToString()
                }
            });

            // Both rows are inserted in one SaveChanges call; running ExportData again without
            // CreateTable would clash with the existing Ids and Codes.
            DbContext.SaveChanges();
        }
    }
}
