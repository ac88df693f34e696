/*
 * Entity Framework context that completes the SQLite model set up by SqliteDataContext. It turns
 * off store-generated keys for the lookup and reference entities, so the code that inserts them
 * must supply their Id values. It also maps the many-to-many links between users and device types,
 * and between firmware and device types, onto join tables. Entity Framework builds this model
 * once, when a context is first used, so any change here changes the schema expected in the
 * database file.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.DataAccess.Sqlite
{
    public class SqliteDataAccessService : SqliteDataContext
    {
        /// <summary>
        /// Defaults to the DefaultConnection entry. Any other value is first looked up by name and
        /// otherwise used as a connection string, through SqliteDataContext.GetConnection.
        /// </summary>
        public SqliteDataAccessService(string nameOrConnectionString = "DefaultConnection")
            : base(nameOrConnectionString)
        { }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Lets the base class apply its configuration before the overrides below.
            base.OnModelCreating(modelBuilder);

            // With DatabaseGeneratedOption.None, Id is an ordinary column: Entity Framework
            // inserts the Id it is given instead of reading one back. A new entity left at Id 0 is
            // inserted with 0, and a second such row clashes on the key.
            modelBuilder.Entity<EventStatusLayoutEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<EventSeverityEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<EventDirectionEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<EventDiagPermissionEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<EventSourceEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<EventDiagGroupEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<EventDiagMessageEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<EventSeverityEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<RegisterTypeEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<EventMessageEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<PermissionProfileEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);

            modelBuilder.Entity<RegisterProfileEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<GroupEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<DeviceTypeEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<FirmWareEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<RegisterCodeEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<DeviceGroupEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<UnitsEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<UnitsValueEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<UnitsDefaultEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<RegisterCategoryEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<ArchiveTypeEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            modelBuilder.Entity<UserEntity>().Property(_ => _.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            // Both ends of this relationship map to the one DeviceTypesUsers table. The left key
            // names the entity the mapping starts from, so UserId and DeviceTypeId mean the same
            // in both blocks.
            modelBuilder.Entity<UserEntity>()
            .HasMany(s => s.DeviceTypes)
            .WithMany(c => c.Users)
            .Map(cs =>
            {
                cs.MapLeftKey("UserId");
                cs.MapRightKey("DeviceTypeId");
                cs.ToTable("DeviceTypesUsers");
            });

            // Mirror of the block above, written from the device type side; its table and column
            // names must stay in step with that block.
            modelBuilder.Entity<DeviceTypeEntity>()
            .HasMany(s => s.Users)
            .WithMany(c => c.DeviceTypes)
            .Map(cs =>
            {
                cs.MapLeftKey("DeviceTypeId");
                cs.MapRightKey("UserId");
                cs.ToTable("DeviceTypesUsers");
            });

            // Firmware and device types share rows in DeviceTypesFirmWares, keyed by FirmWareId
            // and DeviceTypeId.
            modelBuilder.Entity<FirmWareEntity>()
                .HasMany(s => s.DeviceTypes)
                .WithMany(c => c.FirmWares)
                .Map(cs =>
                {
                    cs.MapLeftKey("FirmWareId");
                    cs.MapRightKey("DeviceTypeId");
                    cs.ToTable("DeviceTypesFirmWares");
                });

            modelBuilder.Entity<DeviceTypeEntity>()
                .HasMany(s => s.FirmWares)
                .WithMany(c => c.DeviceTypes)
                .Map(cs =>
                {
                    cs.MapLeftKey("DeviceTypeId");
                    cs.MapRightKey("FirmWareId");
                    cs.ToTable("DeviceTypesFirmWares");
                });
        }

        /// <summary>
        /// Appended as the Password key to every connection string that
        /// SqliteDataContext.GetConnection builds, so it has to match the password of the database
        /// file.
        /// </summary>
        public static readonly string PASSWORD = @"<database-password>";
    }
}
