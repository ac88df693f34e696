/*
 * Recreates the per-device Registers table, which holds the same register attributes as
 * RegisterProfiles but is tied to a device instead of a firmware.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class RegistersMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Dropping discards stored registers. Unlike profiles, Ids are generated with
            // AUTOINCREMENT and never reused. Deleting or renumbering a device, group or register
            // type cascades to these rows, while deleting units only clears UnitsId.
            // RegisterCodeId and GroupId may be null, but RegisterCategoryId must name a seeded
            // category. ReadRealTime and IsReadOnly default to 1 and IsHidden and IsSystem to 0,
            // and each accepts only 0 or 1.
            var sqlCreateTable = $@"DROP TABLE IF EXISTS Registers;

                        CREATE TABLE Registers (
                            Id                  INTEGER     PRIMARY KEY AUTOINCREMENT,
                            DeviceId            INTEGER     REFERENCES Devices (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            GroupId             INTEGER     REFERENCES Groups (Id) ON DELETE CASCADE ON UPDATE CASCADE NULL,
                            UnitsId             INTEGER     REFERENCES Units (Id) ON DELETE SET NULL NULL,
                            RegisterTypeId      INTEGER     REFERENCES RegisterTypes (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            RegisterCodeId      INTEGER     REFERENCES RegisterCodes (Id) NULL,
                            RegisterCodePrefix  TEXT (20)   NULL,
                            RegisterCategoryId  INTEGER     REFERENCES RegisterCategories (Id) NOT NULL,
                            Name                TEXT (250)  NOT NULL,
                            Address             INTEGER     NOT NULL,
                            NumberOfPoint       INTEGER     NOT NULL,
                            Description         TEXT (1000),
                            MinValue            BLOB,
                            MaxValue            BLOB,
                            DefaultValue        BLOB,
                            ReadRealTime        INTEGER     CHECK (ReadRealTime = 0 OR ReadRealTime = 1) DEFAULT (1),
                            IsReadOnly          INTEGER     CHECK (IsReadOnly = 0 OR IsReadOnly = 1) DEFAULT (1),
                            IsHidden            INTEGER     CHECK (IsHidden = 0 OR IsHidden = 1) DEFAULT (0),
                            IsSystem            INTEGER     CHECK (IsSystem = 0 OR IsSystem = 1) DEFAULT (0)
                        );";

            DbContext.Database.ExecuteSqlCommand(sqlCreateTable);
        }
    }
}
