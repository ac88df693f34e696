/*
 * Common base for the table migrations that DataBaseMigration runs. Each subclass creates its
 * table in CreateTable and may seed it in ExportData, and the protected helpers report progress on
 * the console in colour.
 */
using System;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    public abstract class BaseMigration : IMigration
    {
        public string ModuleName
        {
            // Uses the runtime type name, so log messages name the concrete subclass, for example
            // ArchiveTypesMigration.
            get { return GetType().Name; }
        }

        public abstract void CreateTable(SqliteDataAccessService DbContext);

        /// <summary>
        /// Tables that are only filled by the program have nothing to export; DataBaseMigration
        /// treats NotImplementedException as nothing to do.
        /// </summary>
        public virtual void ExportData(SqliteDataAccessService DbContext)
        {
            throw new NotImplementedException();
        }

        protected void StartEvent(string message)
        {
            // The colour is not reset here. It stays in effect until another call changes it or
            // the caller resets the console.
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
