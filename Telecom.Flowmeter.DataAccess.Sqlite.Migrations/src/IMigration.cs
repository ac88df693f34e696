/*
 * Declares a two-step contract for table creation and data export, each step given a
 * SqliteDataAccessService.
 */
namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations {
    interface IMigration {
        void CreateTable(SqliteDataAccessService DbContext);
        void ExportData(SqliteDataAccessService DbContext);
    }
}
