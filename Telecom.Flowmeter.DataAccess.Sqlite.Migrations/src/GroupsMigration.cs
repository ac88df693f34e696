/*
 * Recreates the Groups table and fills it with the group hierarchy of every firmware in the device
 * contract. ExportData walks each firmware's top-level items, and AddGroups recurses into nested
 * items, tagging every group row with its firmware. All inserts run inside one transaction that is
 * rolled back if any step throws.
 */
using System;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class GroupsMigration : BaseMigration
    {
        private Lazy<DeviceDataContract> _device;

        public GroupsMigration(Lazy<DeviceDataContract> device)
        {
            _device = device;
        }

        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // ParentId points back into Groups and is null for top-level groups. Deleting a
            // firmware cascades to its groups.
            const string sql = @"DROP TABLE IF EXISTS Groups;

                        CREATE TABLE Groups (
                            Id              INTEGER     PRIMARY KEY,
                            FirmWareId      INTEGER     REFERENCES FirmWares (Id)    ON DELETE CASCADE NOT NULL,
                            ParentId        INTEGER     REFERENCES Groups (Id)       NULL,
                            Name            TEXT (250)                               NOT NULL
                        );";
            DbContext.Database.ExecuteSqlCommand(sql);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            // With change detection off, each Add does not rescan the tracked entities. The
            // finally block restores the setting even when an exception escapes.
            DbContext.Configuration.AutoDetectChangesEnabled = false;

            var transaction = DbContext.Database.BeginTransaction();
            try
            {
                foreach (var firmWareKvp in _device.Value.FirmWares)
                {
                    var firmWare = firmWareKvp.Key;

                    // Only items whose runtime type is exactly GroupDataContract are stored; other
                    // items and subclasses are skipped.
                    foreach (var item in firmWareKvp.Value.Items)
                        if (item.GetType() == typeof(GroupDataContract))
                        {
                            var group = (GroupDataContract)item;

                            DbContext.Groups.Add(
                                new GroupEntity
                                {
                                    FirmWareId = firmWare.Id,
                                    Id = group.Id,
                                    Name = group.Name,
                                    ParentId = group.ParentId
                                });

                            // Saving here writes this group, and any siblings queued before it,
                            // before its children are queued, so rows that point to it by ParentId
                            // come after it.
                            if (group.Items != null)
                            {
                                DbContext.SaveChanges();
                                AddGroups(DbContext, group.Items, firmWare.Id);
                            }
                        }
                }

                // Flushes groups still queued, such as trailing leaf groups, before the commit
                // makes all rows permanent.
                DbContext.SaveChanges();
                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            finally
            {
                transaction?.Dispose();
                DbContext.Configuration.AutoDetectChangesEnabled = true;
            }
        }

        /// <summary>
        /// Applies the same per-item logic as the top-level loop at any depth. firmWareId is passed
        /// down unchanged, so nested groups take their top-level firmware's Id, while ParentId
        /// comes from the contract.
        /// </summary>
        private void AddGroups(SqliteDataAccessService DbContext, ItemDataContract[] itemsDataContract, int firmWareId)
        {
            foreach (var item in itemsDataContract)
                if (item.GetType() == typeof(GroupDataContract))
                {
                    var group = (GroupDataContract)item;

                    DbContext.Groups.Add(
                        new GroupEntity
                        {
                            FirmWareId = firmWareId,
                            Id = group.Id,
                            Name = group.Name,
                            ParentId = group.ParentId
                        });

                    if (group.Items != null)
                    {
                        DbContext.SaveChanges();
                        AddGroups(DbContext, group.Items, firmWareId);
                    }
                }
        }
    }
}
