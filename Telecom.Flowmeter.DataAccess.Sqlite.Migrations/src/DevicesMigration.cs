/*
 * Drops and recreates the empty Devices table; this migration exports no data, so its rows come
 * from elsewhere.
 */
using System.Data.Entity.Migrations;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class DevicesMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // AUTOINCREMENT makes SQLite hand out Ids that are never reused, even after deletes.
            // With foreign key enforcement on, deleting a device type or a firmware removes its
            // devices; only DeviceTypeId also cascades updates of the referenced Id.
            var sql = @"DROP TABLE IF EXISTS Devices;

                        CREATE TABLE Devices (
                            Id                   INTEGER      PRIMARY KEY AUTOINCREMENT,
                            DeviceTypeId         INTEGER      REFERENCES DeviceTypes (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            FirmWareId           INTEGER      REFERENCES FirmWares   (Id) ON DELETE CASCADE NOT NULL,
                            Created              DATETIME     NOT NULL,
                            ConnectionSetting    BLOB         NOT NULL,
                            SerialNumber         BLOB         NOT NULL,
                            DisplaySerialNumber  TEXT (50)    NOT NULL,
                            Name                 TEXT (250)   NOT NULL,
                            Description          TEXT (4000) 
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }
    }
}
