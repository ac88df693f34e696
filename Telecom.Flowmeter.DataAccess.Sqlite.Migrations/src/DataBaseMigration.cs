/*
 * Builds a fresh SQLite database file under the machine-wide application data folder and fills it
 * by running a fixed, ordered list of table migrations against one shared context. The constructor
 * resolves the folder, derives the file path and then builds the migration list. CreateDataBase
 * clears old *.data files, creates an empty file, opens one connection and calls CreateTable and
 * then ExportData on each migration in list order. All migrations that take Device share the
 * single Lazy instance from the base class, so the export service is called at most once per
 * DataBaseMigration.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Telecom.Flowmeter.DataAccess.Sqlite.Security;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    /// <summary>
    /// Класс выполняет создание БД SQLite 
    /// </summary>
    public sealed partial class DataBaseMigration : AbstractDataBaseMigration
    {
        /// <summary>
        /// Full path of the database file, that is the resolved App_Data folder plus
        /// TEMPONARY_DATA_NAME.
        /// </summary>
        readonly string TEMPONARY_DATA_SOURCE;

        readonly string TEMPONARY_DATA_NAME;

        /// <summary>
        /// Relative subpath that GetPathDataBase joins onto ProgramData.
        /// </summary>
        const string LOCAL_APP_DATA = "RENTERA\\SmartStream\\App_Data";

        private string ProgramData
        {
            get
            {
                // CommonApplicationData is the machine-wide data folder, not a per-user one.
                return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
        }

        public DataBaseMigration() : base(LOCAL_APP_DATA)
        {
            // The name must be set before TEMPONARY_DATA_SOURCE is built from it. InitMigration
            // runs last because it passes the base class's Device, which the base constructor has
            // already created, to several migrations.
            TEMPONARY_DATA_NAME = "TemplateDb.data";

            TEMPONARY_DATA_SOURCE = Path.Combine(PathDataSource, TEMPONARY_DATA_NAME);

            InitMigration();
        }

        protected override string GetPathDataBase(string path)
        {
            return Path.Combine(ProgramData, path);
        }

        private void Prepare()
        {
            var directory = new DirectoryInfo(PathDataSource);

            if (!directory.Exists)
            {
                directory.Create();
            }

            // Deletes every file matching *.data*. This removes the previous TemplateDb.data and
            // any SQLite side files such as TemplateDb.data-journal, so the new database starts
            // empty.
            directory.GetFiles("*.data*").ToList().ForEach(file => file.Delete());
        }

        public void CreateDataBase()
        {
            try
            {
                StartEvent("Создание базы данных.");

                Prepare();

                SQLiteConnection.CreateFile(TEMPONARY_DATA_SOURCE);

                SuccessEvent("База данных создана.");

            }
            catch (Exception exDb)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(exDb);
                Console.ResetColor();
            }

            // |DataDirectory| expands to the folder set by the base constructor. foreign keys=true
            // makes SQLite enforce the REFERENCES clauses, so parent rows must be saved before the
            // rows that point to them.
            using (var dbContext = new SqliteDataAccessService($"Data Source=|DataDirectory|/{TEMPONARY_DATA_NAME};foreign keys=true;Version=3"))
            {
                try
                {

                    DbConnection connection = dbContext.Database.Connection as SQLiteConnection;

                    // SaveChanges in the migrations skips EF's entity validation. The SQLite NOT
                    // NULL, UNIQUE and CHECK constraints still apply.
                    dbContext.Configuration.ValidateOnSaveEnabled = false;

                    // Opening the connection explicitly keeps it open for all migrations, so EF
                    // does not open and close it around each command.
                    connection.Open();

                    // Runs in list order. A NotImplementedException from either step only logs a
                    // warning. Any other exception leaves the loop, is printed by the catches
                    // below and is rethrown, which skips the remaining migrations.
                    Migrations.ForEach(Migration =>
                    {
                        try
                        {
                            StartEvent($"Создание таблицы модуля {Migration.ModuleName}.");

                            Migration.CreateTable(dbContext);

                            SuccessEvent("Успешно.");
                        }
                        catch (NotImplementedException)
                        {
                            WarningEvent($"Отсутствует реализация создания таблицы для модуля {Migration.ModuleName}.");
                        }

                        // ExportData runs even when CreateTable threw NotImplementedException.
                        try
                        {
                            StartEvent($"Экспорт данных модуля {Migration.ModuleName}.");

                            Migration.ExportData(dbContext);

                            SuccessEvent("Успешно.");
                        }
                        catch (NotImplementedException)
                        {
                            WarningEvent($"Отсутствует реализация экспорта данных для модуля {Migration.ModuleName}.");
                        }
                    });

                    connection.Close();
                }
                catch (SQLiteException exDb)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine(exDb);
                    Console.ResetColor();
                    throw;
                }
                catch (Exception excp)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine(excp);
                    Console.ResetColor();
                    throw;
                }
                finally
                {
                    // Restores the console colour that the event helpers leave set, whether the
                    // loop finished or threw.
                    Console.ResetColor();

                    dbContext?.Dispose();
                }
            }
        }

        /// <summary>
        /// These helpers match those in BaseMigration. This class derives from
        /// AbstractDataBaseMigration, so it has its own copies.
        /// </summary>
        private void StartEvent(string message)
        {
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.WriteLine(message);
        }

        private void SuccessEvent(string message)
        {
            Console.ForegroundColor = ConsoleColor.Green;
            Console.WriteLine(message);
        }

        private void WarningEvent(string message)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(message);
        }

        protected override void InitMigration()
        {
            // Order matters for foreign keys: parent tables come before the tables that reference
            // them, for example DeviceGroups before ArchiveTypes and EventMessages before
            // EventStatusLayouts. DataBaseVersionsMigration is given a new Guid for each
            // DataBaseMigration instance.
            Migrations = new List<BaseMigration>
            {
                new DataBaseVersionsMigration(Guid.NewGuid()),
                new RegisterCategoriesMigration(),
                new DeviceGroupsMigration(),
                new DevelopmentConnectionMigration(),
                new DeviceTypesMigration(),
                new DevicesMigration(),
                new UsersMigration(),
                new ConfigurationSetsMigration(),
                new FirmWaresMigration(Device, new STMicroelectronicsCrc()),
                new UnitsMigration(),
                new UnitsValuesMigration(),
                new UnitsDefaultsMigration(),
                new UnitModesMigration(),
                new ChartsScaleSettingsMigration(),
                new SessionsMigration(),
                new SessionDetailsMigration(),
                new RegisterTypesMigration(),
                new GroupsMigration(Device),
                new RegistersMigration(),
                new EventSourcesMigration(),
                new EventSeveritiesMigration(),
                new EventDirectionsMigration(),
                new EventMessagesMigration(Device),
                new EventStatusLayoutsMigration(),
                new EventDiagGroupsMigration(),
                new EventDiagMessagesMigration(Device),
                new EventDiagPermissionsMigration(Device),
                new ArchiveTypesMigration(),
                new LogArchivesMigration(),
                new LogEventsMigration(),
                new LogRegistersMigration(),
                new RegisterCodesMigration(),
                new RegisterProfilesMigration(Device),
                new PermissionProfilesMigration(Device),
                new PermissionsMigration(),
                new DeviceDataWritingResultsMigration(),
                new DeviceDataWritingStatusesMigration(),
                new DeviceDataWritingLaunchTypesMigration(),
                new DeviceDataWritingTasksMigration(),
                new DeviceDataWritingFragmentsMigration(),
                new DiagnosticSessionsMigration()
            };
        }
    }
}
