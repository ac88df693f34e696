/*
 * Abstract Entity Framework context over an SQLite connection, with one DbSet for each table the
 * application uses. The constructor resolves the connection string through GetConnection, which
 * adds the shared password from SqliteDataAccessService, and hands the resulting SQLiteConnection
 * to DbContext. Derived classes such as SqliteDataAccessService add model configuration on top.
 */
using System.Configuration;
using System.Data.Entity;
using System.Data.SQLite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;

namespace Telecom.Flowmeter.DataAccess.Sqlite
{
    public abstract class SqliteDataContext : DbContext
    {

        /// <summary>
        /// Passing true gives the context ownership of the connection, so disposing the context
        /// also disposes the SQLiteConnection.
        /// </summary>
        public SqliteDataContext(string nameOrConnectionString)
            : base(new SQLiteConnection(GetConnection(nameOrConnectionString)), true)
        {
            // Turns off Entity Framework validation in SaveChanges, so entities that break data
            // annotation rules are not rejected before writing; only the database's own
            // constraints still apply.
            Configuration.ValidateOnSaveEnabled = false;
        }

        /// <summary>
        /// Static because it runs inside the base constructor call, before the instance exists.
        /// </summary>
        private static string GetConnection(string nameOrConnectionString)
        {
            ConnectionStringSettings connection = ConfigurationManager.ConnectionStrings[nameOrConnectionString];

            // With no configured entry of that name, the argument itself is treated as a
            // connection string: "Data Source=flow.db" becomes "Data Source=flow.db;Password="
            // followed by PASSWORD.
            if (connection == null)
                return string.Format( "{0};Password={1}", nameOrConnectionString, SqliteDataAccessService.PASSWORD );

            // When a configured entry is found, the settings object is formatted in place of the
            // raw argument.
            return string.Format( "{0};Password={1}", connection, SqliteDataAccessService.PASSWORD );
        }
        /// <summary>
        /// Entity Framework finds the model's entity types through these DbSet properties and fills
        /// them in when the context is created.
        /// </summary>
        public DbSet<PermissionProfileEntity> PermissionProfiles { get; set; }
        public DbSet<PermissionEntity> Permissions { get; set; }
        public DbSet<RegisterCodeEntity> RegisterCodes { get; set; }
        public DbSet<RegisterTypeEntity> RegisterTypes { get; set; }
        public DbSet<ConfigurationSetEntity> ConfigurationSets { get; set; }
        public DbSet<DeviceEntity> Devices { get; set; }
        public DbSet<DeviceGroupEntity> DeviceGroups { get; set; }
        public DbSet<DeviceTypeEntity> DeviceTypes { get; set; }
        public DbSet<UserEntity> Users { get; set; }
        public DbSet<UnitsEntity> Units { get; set; }
        public DbSet<UnitsDefaultEntity> UnitsDefaults { get; set; }
        public DbSet<UnitsModeEntity> UnitsModes { get; set; }
        public DbSet<UnitsValueEntity> UnitsValues { get; set; }
        public DbSet<GroupEntity> Groups { get; set; }
        public DbSet<RegisterEntity> Registers { get; set; }
        public DbSet<RegisterProfileEntity> RegisterProfiles { get; set; }
        public DbSet<DevelopmentConnectionEntity> DevelopmentConnections { get; set; }
        public DbSet<DeviceDataWritingResultEntity> DeviceDataWritingResults { get; set; }
        public DbSet<DeviceDataWritingStatusEntity> DeviceDataWritingStatuses { get; set; }
        public DbSet<DeviceDataWritingLaunchTypeEntity> DeviceDataWritingLaunchTypes { get; set; }
        public DbSet<DeviceDataWritingTaskEntity> DeviceDataWritingTasks { get; set; }
        public DbSet<DeviceDataWritingFragmentEntity> DeviceDataWritingFragments { get; set; }
        public DbSet<RegisterCategoryEntity> RegisterCategories { get; set; }
        public DbSet<ArchiveTypeEntity> ArchiveTypes { get; set; }
        public DbSet<LogArchiveEntity> LogArchives { get; set; }
        public DbSet<LogRegisterEntity> LogRegisters { get; set; }
        public DbSet<LogEventEntity> LogEvents { get; set; }
        public DbSet<ChartsScaleSettingEntity> ScaleSettings { get; set; }
        public DbSet<EventSourceEntity> EventSources { get; set; }
        public DbSet<EventDirectionEntity> EventDirections { get; set; }
        public DbSet<EventSeverityEntity> EventSeverities { get; set; }
        public DbSet<EventMessageEntity> EventMessages { get; set; }
        public DbSet<EventDiagGroupEntity> EventDiagGroups { get; set; }
        public DbSet<EventDiagMessageEntity> EventDiagMessages { get; set; }
        public DbSet<EventStatusLayoutEntity> EventStatusLayouts { get; set; }
        public DbSet<EventDiagPermissionEntity> EventDiagPermissions { get; set; }
        public DbSet<DataBaseVersionEntity> DataBaseVersions { get; set; }
        public DbSet<FirmWareEntity> FirmWares { get; set; }
        public DbSet<SessionEntity> Sessions { get; set; }
        public DbSet<SessionDetailEntity> SessionDetails { get; set; }
        public DbSet<DiagnosticSessionEntity> DiagnosticSessions { get; set; }
    }
}
