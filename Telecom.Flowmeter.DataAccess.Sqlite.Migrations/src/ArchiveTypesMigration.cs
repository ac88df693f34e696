/*
 * Drops and recreates the ArchiveTypes table, then queues a fixed set of archive types for device
 * groups 1 and 2. The codes are distinct powers of two (1, 2, 4, 8, 16). ExportData only adds
 * entities to the shared context and does not call SaveChanges itself, so these rows stay pending
 * in that context.
 */
using System.Data.Entity.Migrations.Model;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class ArchiveTypesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // DeviceGroupId references DeviceGroups. UNIQUE(DeviceGroupId, Code) lets the same
            // code appear in different groups but not twice in one group. For example, Code 2 is
            // used by both Id 2 (group 1) and Id 6 (group 2).
            var sql = @"DROP TABLE IF EXISTS ArchiveTypes;

                        CREATE TABLE ArchiveTypes (
                            Id                   INTEGER      PRIMARY KEY,
                            DeviceGroupId        INTEGER      REFERENCES DeviceGroups (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            Code                 INTEGER      NOT NULL,
                            Name                 TEXT (50)    NOT NULL,
                            NameEn               TEXT (50)    NOT NULL,
                            UNIQUE(DeviceGroupId, Code)
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // Ids are set explicitly. Group 1 takes Ids 1–5 and all five codes.
            DbContext.ArchiveTypes.Add(new ArchiveTypeEntity()
            {
                Id = 1,
                DeviceGroupId = 1,
                Code = 1,
                NameEn = "Per minute",
                Name = "Минутный"
            });

            DbContext.ArchiveTypes.Add(new ArchiveTypeEntity()
            {
                Id = 2,
                DeviceGroupId = 1,
                Code = 2,
                NameEn = "Hourly",
                Name = "Часовой"
            });

            DbContext.ArchiveTypes.Add(new ArchiveTypeEntity()
            {
                Id = 3,
                DeviceGroupId = 1,
                Code = 4,
                NameEn = "Dayly",
                Name = "Дневной"
            });

            DbContext.ArchiveTypes.Add(new ArchiveTypeEntity()
            {
                Id = 4,
                DeviceGroupId = 1,
                Code = 8,
                NameEn = "Monthly",
                Name = "Месячный"
            });

            DbContext.ArchiveTypes.Add(new ArchiveTypeEntity()
            {
                Id = 5,
                DeviceGroupId = 1,
                Code = 16,
                NameEn = "Custom",
                Name = "Пользовательский"
            });

            // Group 2 has only the hourly, daily and monthly codes. Its Ids continue from 6 so
            // that Id stays unique across the whole table.
            DbContext.ArchiveTypes.Add(new ArchiveTypeEntity()
            {
                Id = 6,
                DeviceGroupId = 2,
                Code = 2,
                NameEn = "Hourly",
                Name = "Часовой"
            });

            DbContext.ArchiveTypes.Add(new ArchiveTypeEntity()
            {
                Id = 7,
                DeviceGroupId = 2,
                Code = 4,
                NameEn = "Dayly",
                Name = "Дневной"
            });

            DbContext.ArchiveTypes.Add(new ArchiveTypeEntity()
            {
                Id = 8,
                DeviceGroupId = 2,
                Code = 8,
                NameEn = "Monthly",
                Name = "Месячный"
            });
        }
    }
}
