namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// Chart scale settings; rows are added by the program when a chart is first scaled.
    /// </summary>
    internal class ChartsScaleSettingsMigration : BaseMigration
    {
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            var sql = @"DROP TABLE IF EXISTS ChartsScaleSettings;

                        CREATE TABLE ChartsScaleSettings (
                            Id              INTEGER     PRIMARY KEY AUTOINCREMENT,
                            ChartType       INTEGER     NOT NULL,
                            IsAutoScale     INTEGER     NULL,
                            IsAbsolute      INTEGER     NULL,
                            CustomProperty  BLOB        NULL
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }
    }
}
