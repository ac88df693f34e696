namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    public sealed partial class DataBaseMigration
    {
        /// <summary>
        /// Creates every table of the migrations in the database that the context opens, so that a
        /// new empty file becomes a working database. No data is exported.
        /// </summary>
        public void CreateTables(SqliteDataAccessService dbContext)
        {
            Migrations.ForEach(migration => migration.CreateTable(dbContext));
        }
    }
}
