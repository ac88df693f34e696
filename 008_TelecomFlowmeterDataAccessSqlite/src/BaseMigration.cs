using System;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// ModuleName is the class name of the migration and appears in the console messages.
    /// </summary>
    public abstract class BaseMigration : IMigration
    {
        public string ModuleName
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// Throw NotImplementedException to have this step reported as missing and skipped, without
        /// stopping the run.
        /// </summary>
        public abstract void CreateTable(SqliteDataAccessService DbContext);

        public abstract void ExportData(SqliteDataAccessService DbContext);

        protected void StartEvent(string message)
        {
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.WriteLine(message);
        }

        protected void SuccessEvent(string message)
        {
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine(message);
        }

        protected void WarningEvent(string message)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(message);
        }
    }
}
