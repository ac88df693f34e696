/*
 * Recreates the Permissions table, in which each row grants one user read and/or write access to
 * one register.
 */
using System;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// Устарело
    /// </summary>
    internal class PermissionsMigration : BaseMigration
    {
        /// <summary>
        /// Read and Write are limited to 0 or 1 and default to 0. Rows cascade with their register
        /// on delete or Id change, while the UserId reference has no cascade. AUTOINCREMENT keeps
        /// ids from being reused after deletion.
        /// </summary>
        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            const string sql = @"DROP TABLE IF EXISTS Permissions;
                        
                        CREATE TABLE Permissions (
                            Id          INTEGER PRIMARY KEY AUTOINCREMENT,
                            RegisterId  INTEGER REFERENCES Registers (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            UserId      INTEGER REFERENCES Users (Id) NOT NULL,
                            Write       INTEGER CHECK (Write = 0 OR Write = 1) DEFAULT (0),
                            Read        INTEGER CHECK (Read = 0 OR Read = 1) DEFAULT (0)                            
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            throw new NotImplementedException();
        }
    }
}
