/*
 * Creates the DevelopmentConnections table only if it is missing and ensures it holds at least one
 * row of serial connection settings.
 */
using System.Data.Entity.Migrations.Model;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class DevelopmentConnectionMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // This table is not dropped first, unlike the others shown, so an existing table and
            // its rows are kept.
            var sql = @"CREATE TABLE IF NOT EXISTS DevelopmentConnections (
                            Id          INTEGER      PRIMARY KEY AUTOINCREMENT,
                            Port        TEXT (50)    NOT NULL,
                            Timeout     INTEGER      NOT NULL,
                            Address     INTEGER      NOT NULL,
                            BaudRate    INTEGER      NOT NULL,
                            DataBits    INTEGER      NOT NULL,
                            Protocol    INTEGER      NOT NULL,
                            Parity      INTEGER      NOT NULL,
                            StopBits    INTEGER      NOT NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // The if guards only the Add: a default row (COM1, timeout 1000, address 1, 115200
            // baud, 8 data bits, 1 stop bit) is added only when the table is empty. SaveChanges
            // runs either way and also writes anything other migrations left pending in the shared
            // context.
            if (!DbContext.DevelopmentConnections.Any())
            DbContext.DevelopmentConnections.Add(new DevelopmentConnectionEntity()
            {
                Port = "COM1",
				Timeout = 1000,
                Address = 1,
                BaudRate = 115200,
                DataBits = 8,
                Protocol = 0,
                Parity = 0,
                StopBits = 1
            });

            DbContext.SaveChanges();
        }
    }
}
