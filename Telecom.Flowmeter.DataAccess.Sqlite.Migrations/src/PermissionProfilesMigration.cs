/*
 * Recreates the PermissionProfiles table and fills it with the user read/write permissions
 * attached to registers anywhere in each firmware's item tree. ExportData handles the top-level
 * items. The group overload of AddPermissions recurses through nested groups, and the register
 * overload turns a register's permissions into rows. Rows are only queued during the walk and are
 * written by one SaveChanges at the end.
 */
using System;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class PermissionProfilesMigration : BaseMigration
    {
        private Lazy<DeviceDataContract> _device;

        public PermissionProfilesMigration(Lazy<DeviceDataContract> device)
        {
            _device = device;
        }

        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Each row ties one user to one register profile. Write and Read are limited to 0 or 1
            // and default to 0, and rows cascade when their register profile is deleted or its Id
            // changes.
            const string sql = @"DROP TABLE IF EXISTS PermissionProfiles;
                        
                        CREATE TABLE PermissionProfiles (
                            Id                 INTEGER PRIMARY KEY AUTOINCREMENT,
                            RegisterProfileId  INTEGER REFERENCES RegisterProfiles (Id) ON DELETE CASCADE ON UPDATE CASCADE NOT NULL,
                            UserId             INTEGER REFERENCES Users (Id) NOT NULL,
                            Write              INTEGER CHECK (Write = 0 OR Write = 1) DEFAULT (0),
                            Read               INTEGER CHECK (Read = 0 OR Read = 1) DEFAULT (0)                            
                        );";

            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            try
            {
                // Change detection stays off while rows are queued and is restored in finally,
                // even if the walk or the save throws.
                DbContext.Configuration.AutoDetectChangesEnabled = false;

                foreach (var firmWareKvp in _device.Value.FirmWares)
                {
                    foreach (var item in firmWareKvp.Value.Items)
                    {
                        // Matching uses the exact runtime type, so register or group subclasses
                        // are not visited, and a group with null Items is skipped.
                        if (item.GetType() == typeof(RegisterDataContract)) AddPermissions(DbContext, (RegisterDataContract)item);

                        if (item.GetType() == typeof(GroupDataContract))
                        {
                            var group = (GroupDataContract)item;

                            if (group.Items != null)
                            {
                                AddPermissions(DbContext, group);
                            }
                        }

                    }
                }
                DbContext.SaveChanges();
            }
            finally
            {
                DbContext.Configuration.AutoDetectChangesEnabled = true;
            }
        }

        private void AddPermissions(SqliteDataAccessService DbContext, GroupDataContract group)
        {
            foreach (var item in group.Items)
            {
                if (item.GetType() == typeof(RegisterDataContract)) AddPermissions(DbContext, (RegisterDataContract)item);

                if (item.GetType() == typeof(GroupDataContract))
                {
                    var subGroup = (GroupDataContract)item;

                    if (subGroup.Items != null)
                        AddPermissions(DbContext, subGroup);
                }
            }
        }

        private void AddPermissions(SqliteDataAccessService DbContext, RegisterDataContract register)
        {
            if (register.Permissions == null) return;

            // Example: a register with Id 7 and two permissions yields two rows, both with
            // RegisterProfileId 7, each keeping its own Id, UserId and flags. A register with null
            // Permissions adds nothing.
            DbContext.PermissionProfiles.AddRange(register.Permissions.Select(x => new PermissionProfileEntity
            {
                Id = x.Id,
                Read = x.Read,
                RegisterProfileId = register.Id,
                UserId = x.UserId,
                Write = x.Write
            }));
        }
    }
}
