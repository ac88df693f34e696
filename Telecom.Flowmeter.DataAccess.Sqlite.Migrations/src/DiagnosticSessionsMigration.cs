/*
 * Drops and recreates the empty DiagnosticSessions table, which holds sessions tied to devices;
 * nothing is exported into it.
 */
using System.Data.Entity.Migrations;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class DiagnosticSessionsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Sessions reference Devices with ON DELETE CASCADE, so removing a device removes its
            // sessions when foreign key enforcement is on. EndTime and Path may be null, while
            // Result, Created, BeginTime and Name must be set.
            var sql = @"DROP TABLE IF EXISTS DiagnosticSessions;

                        CREATE TABLE DiagnosticSessions (
                            Id              INTEGER      PRIMARY KEY AUTOINCREMENT,
                            DeviceId        INTEGER      REFERENCES Devices (Id) ON DELETE CASCADE NOT NULL,
                            Result          INTEGER      NOT NULL,
                            Created         DATETIME     NOT NULL,
                            BeginTime       DATETIME     NOT NULL,
                            EndTime         DATETIME     NULL,
                            Path            TEXT (1000)  NULL,
                            Name            TEXT (250)   NOT NULL                            
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }
    }
}
