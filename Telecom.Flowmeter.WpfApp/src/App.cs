/*
 * Boots a Prism/Unity WPF desktop application and prepares its per-user encrypted SQLite database
 * before the container and shell are built. A named mutex allows only one running instance.
 * OnStartup then applies the culture and theme stored in the registry, fixes the data directory,
 * and picks one database step: copy the shared template when the user database is missing or
 * empty, replace it with a pending update file, or replace it again when the template is newer and
 * compact it when it is large. Only after that does base.OnStartup run Prism's pipeline, which
 * calls the overrides below to register services, modules, region behaviors and the shell.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using CommonServiceLocator;
using Microsoft.Win32;
using NLog;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Unity;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Identity;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.AirCalibration;
using Telecom.Flowmeter.Modules.Analog;
using Telecom.Flowmeter.Modules.AllDevices;
using Telecom.Flowmeter.Modules.Archives;
using Telecom.Flowmeter.Modules.Calibration;
using Telecom.Flowmeter.Modules.ChangeLogRegister;
using Telecom.Flowmeter.Modules.DeviceDataWriting;
using Telecom.Flowmeter.Modules.DeviceRegisters;
using Telecom.Flowmeter.Modules.DeviceSettings;
using Telecom.Flowmeter.Modules.Development;
using Telecom.Flowmeter.Modules.DiagnosticDevice;
using Telecom.Flowmeter.Modules.DiagnosticSessionPlayer;
using Telecom.Flowmeter.Modules.Disconnect;
using Telecom.Flowmeter.Modules.EventLog;
using Telecom.Flowmeter.Modules.ExternalDisplay;
using Telecom.Flowmeter.Modules.Help;
using Telecom.Flowmeter.Modules.IoCheck;
using Telecom.Flowmeter.Modules.MeasuringPointsConfig;
using Telecom.Flowmeter.Modules.MeterReading;
using Telecom.Flowmeter.Modules.MnemoScheme;
using Telecom.Flowmeter.Modules.NotificationBar;
using Telecom.Flowmeter.Modules.OilCalculator;
using Telecom.Flowmeter.Modules.OperationModeChange;
using Telecom.Flowmeter.Modules.OperationPanel;
using Telecom.Flowmeter.Modules.PathDiagnostics;
using Telecom.Flowmeter.Modules.Pulse;
using Telecom.Flowmeter.Modules.Reports;
using Telecom.Flowmeter.Modules.Settings;
using Telecom.Flowmeter.Modules.Shields;
using Telecom.Flowmeter.Modules.SnapshotRegisters;
using Telecom.Flowmeter.Modules.Splitter;
using Telecom.Flowmeter.Modules.StatusBar;
using Telecom.Flowmeter.Modules.Units;
using Telecom.Flowmeter.Modules.ZeroSetting;
using Telecom.Flowmeter.Services.CheckFirmware;
using Telecom.Flowmeter.Services.DeviceDataWriting;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.DiagnosticSession;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Core;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.StaticDeviceInfo;
using Telecom.Flowmeter.Services.Units;
using Telecom.Flowmeter.Services.UpdateDataBaseMigration;
using Telecom.Flowmeter.WpfApp.Adapters;
using Telecom.Flowmeter.WpfApp.Behaviors;
using Telecom.Flowmeter.WpfApp.ViewModels;
using Unity;

namespace Telecom.Flowmeter.WpfApp
{
    /// <summary>
    ///     Программа учета и измерения объема и массы нефти, газа и воды
    /// </summary>
    public partial class App : PrismApplication
    {
        /// <summary>
        /// File name of the per-user database inside the local data directory; OnStartup,
        /// CheckVersion, MaintenanceDataBase and both copy methods build its full path from this
        /// name.
        /// </summary>
        private const string USER_DATA_BASE = "RENTERA_Flowmeter.sqlite";
        /// <summary>
        /// File name of the template database, which lives in the machine-wide common data
        /// directory and not in the per-user one.
        /// </summary>
        private const string TEMPLATE_DATA_BASE = "TemplateDb.data";
        /// <summary>
        /// Relative subpath that is joined both to the machine-wide common application data folder
        /// (template) and to the per-user local application data folder (user and update
        /// databases).
        /// </summary>
        private const string APP_DATA = @"RENTERA\SmartStream\App_Data";
        /// <summary>
        /// Pending replacement database in the per-user directory; if present at startup it
        /// overwrites the user database once and is then deleted.
        /// </summary>
        private const string UPDATE_DATA_BASE = "UpdateDB.sqlite";

        /// <summary>
        /// Culture names used as the default argument when the machine registry's "Languages" value
        /// is read.
        /// </summary>
        private readonly string[] LANGUAGES = {"en-US", "ru-RU"};
        /// <summary>
        /// Theme folder names; the first entry is the theme written to the user's registry when
        /// none is set, so reordering changes the default theme.
        /// </summary>
        private readonly string[] THEMES = {"Dark", "Light"};

        /// <summary>
        /// Shown from the constructor and closed at the end of OnStartup; set to null afterwards so
        /// it is closed only once.
        /// </summary>
        private SplashScreen _splashScreen;
        /// <summary>
        /// Lazy cache behind GetCommonDataDirectory; stays null until first read.
        /// </summary>
        private string _CommonDataDirectory;
        /// <summary>
        /// Lazy cache behind GetDataDirectory, filled from the AppDomain "DataDirectory" slot on
        /// the first read that finds a value.
        /// </summary>
        private string _DataDirectory;
        /// <summary>
        /// Static so the mutex stays referenced for the whole process lifetime and keeps blocking
        /// second instances.
        /// </summary>
        private static Mutex InstanceCheckMutex;

        public App()
        {
            // Shown in the constructor so the image appears before any startup work in OnStartup
            // begins.
            _splashScreen = new SplashScreen(@"SplashScreen.png");
            // Passing false disables auto-close, so the splash stays up until OnStartup closes it
            // after the shell exists.
            _splashScreen.Show(false);
        }

        /// <summary>
        /// Does all file and registry preparation before base.OnStartup, because the base call
        /// builds the container, modules and shell, and those read the database and cultures set
        /// here.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Returning before base.OnStartup means no container, module or shell is created for
            // the duplicate instance.
            if (!InstanceCheck())
            {
                MessageBox.Show(WpfApp.Properties.Resources.ProgramAlreadyRunning, WpfApp.Properties.Resources.Warning,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                Shutdown();
                return;
            }

            // The principal is set for the whole AppDomain, so threads created afterwards start
            // with a CustomPrincipal; the .NET Framework allows setting it only once per
            // AppDomain.
            AppDomain.CurrentDomain.SetThreadPrincipal(new CustomPrincipal());
            // The application ends when the shell window closes, even if other windows are still
            // open.
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            // Everything in this block shares one catch: if an early step throws (for example
            // SetTheme), the later steps, data directory and database preparation included, are
            // skipped for this run, yet startup still proceeds to base.OnStartup.
            try
            {
                // Culture is applied first so that WPF language metadata is overridden before any
                // window is created.
                SetCulture();
                SetTheme();
                // Must run before the DBExist calls below, because GetDataDirectory reads the
                // AppDomain slot that SetDataDirectory writes.
                SetDataDirectory();
                // Branches are exclusive: a missing or zero-byte user database is copied from the
                // template; otherwise a non-empty update file replaces it; only when neither
                // applies does the version check and maintenance run.
                if (!DBExist(GetDataDirectory, USER_DATA_BASE))
                    CreateUserDBFromTemplate();
                else if (DBExist(GetDataDirectory, UPDATE_DATA_BASE))
                    CreateUserDBFromUpdate();
                else
                {
                    // May replace the user database with the template when the template's Created
                    // value is later; maintenance then runs on whichever file is in place.
                    CheckVersion();
                    // Runs after CheckVersion so that a freshly copied template is the file whose
                    // size is checked.
                    MaintenanceDataBase();
                }
            }
            catch (Exception exception)
            {
                // Shows the message of whichever exception reached here, for example the Russian
                // text thrown by the database helpers, and then lets startup continue.
                MessageBox.Show(exception.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            // Starts Prism's pipeline, which invokes RegisterTypes, ConfigureModuleCatalog, region
            // configuration, CreateShell and InitializeShell below.
            base.OnStartup(e);
            // A zero timespan closes the splash immediately without a fade, once the shell has
            // been created.
            _splashScreen?.Close(TimeSpan.Zero);
            _splashScreen = null;
        }

        /// <summary>
        ///     Метод проверки версионности шаблонной базы относительно базы данных пользователя
        /// </summary>
        private void CheckVersion()
        {
            // Any failure inside, including a missing connection string name or an unreadable
            // version row, is reported as one generic exception to OnStartup.
            try
            {
                // Guards so the comparison only runs when both files exist and are non-empty; a
                // missing template leaves the user database untouched.
                if (!DBExist(GetDataDirectory, USER_DATA_BASE)) return;
                if (!DBExist(GetCommonDataDirectory, TEMPLATE_DATA_BASE)) return;
                // Both versions are read through named connection strings from the configuration
                // file, not through the paths checked above.
                var localDbVersion = GetDbVersion("DefaultConnection");
                var templateDbVersion = GetDbVersion("TemplateConnection");
                // Versions are DateTime values compared directly: if the template's Created value
                // is later than the user's, the whole user file is overwritten with a template
                // copy; equal or earlier values leave it as is.
                if (templateDbVersion > localDbVersion)
                    CreateUserDBFromTemplate();
            }
            catch (Exception)
            {
                // The message text here is what OnStartup shows in its error box.
                throw new Exception("Ошибка при проверке версионности базы данных.");
            }
        }

        /// <summary>
        ///     Метод получения версии из базы данных
        /// </summary>
        /// <param name="connectionString">Строка подключения из файла конфигурации</param>
        /// <returns>Версия базы данных</returns>
        private DateTime GetDbVersion(string connectionString)
        {
            // The indexer returns null for an unknown name, so a missing entry makes this line
            // throw NullReferenceException, which callers wrap.
            using (var conn = new SQLiteConnection(ConfigurationManager.ConnectionStrings[connectionString].ConnectionString))
            {
                // The password must be set before Open for System.Data.SQLite to read the
                // encrypted file.
                conn.SetPassword(SqliteDataAccessService.PASSWORD);
                conn.Open();
                using (var command = new SQLiteCommand("SELECT Created FROM DataBaseVersions", conn))
                {
                    // ExecuteScalar yields the first column of the first row; an empty table gives
                    // null and the unboxing cast throws.
                    return (DateTime) command.ExecuteScalar();
                }
            }
        }

        /// <summary>
        ///     Обслуживание базы данных
        /// </summary>
        private void MaintenanceDataBase()
        {
            // Checks the user database file size in bytes before opening any connection.
            var fileInfo = new FileInfo(Path.Combine(GetDataDirectory, USER_DATA_BASE));
            // Compaction runs only at 100,000,000 bytes or more: a 150 MB file is vacuumed, a 50
            // MB file returns here untouched.
            if (fileInfo.Length < 100000000)
                return;
            // Opens the user database through its configured connection string with the same
            // password step as GetDbVersion.
            using (var conn = new SQLiteConnection(ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString))
            {
                conn.SetPassword(SqliteDataAccessService.PASSWORD);
                conn.Open();
                // VACUUM rebuilds the database file and releases free pages, which can take
                // noticeable time on large files during startup.
                using (var command = new SQLiteCommand("VACUUM", conn))
                {
                    command.ExecuteNonQuery();
                }
            }
        }
        
        /// <summary>
        ///     Метод создания новой базы данных из шаблона
        /// </summary>
        private void CreateUserDBFromTemplate()
        {
            // Errors from the file copy are reported as one generic exception carrying a Russian
            // message.
            try
            {
                var dataBase = Path.Combine(GetDataDirectory, USER_DATA_BASE);
                // The template comes from the machine-wide common data directory, while the target
                // is the per-user directory.
                var template = Path.Combine(GetCommonDataDirectory, TEMPLATE_DATA_BASE);
                // If the template is absent nothing is written and no error is raised, so the user
                // database stays missing.
                if (File.Exists(template))
                {
                    var fileInfo = new FileInfo(template);
                    // File.Create truncates an existing user database, so this replaces its
                    // contents entirely with a byte copy of the template.
                    using (var writeStream = File.Create(dataBase))
                    {
                        using (var readStream = File.Open(template, FileMode.Open, FileAccess.Read))
                        {
                            readStream.CopyTo(writeStream);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // OnStartup shows this message text when the copy fails.
                throw new Exception("Ошибка при создании базы данных.");
            }
        }

        /// <summary>
        ///     Метод создания новой базы данных
        /// </summary>
        private void CreateUserDBFromUpdate()
        {
            // Both files live in the per-user data directory; the update is copied byte for byte
            // over the user database.
            try
            {
                var dataBase = Path.Combine(GetDataDirectory, USER_DATA_BASE);
                var update = Path.Combine(GetDataDirectory, UPDATE_DATA_BASE);
                // Only copies when the update file exists; OnStartup calls this only after DBExist
                // found it non-empty.
                if (File.Exists(update))
                {
                    using (var writeStream = File.Create(dataBase))
                    {
                        using (var readStream = File.Open(update, FileMode.Open, FileAccess.Read))
                        {
                            readStream.CopyTo(writeStream);
                        }
                    }
                }

                // Removing the update file after copying makes the next startup fall through to
                // the version check instead of repeating the replacement; File.Delete does not
                // throw when the file is absent.
                File.Delete(update);
            }
            catch (Exception)
            {
                // OnStartup shows this message text when the copy or delete fails.
                throw new Exception("Ошибка при обновлении базы данных.");
            }
        }

        /// <summary>
        ///     Проверяет существование базы данных
        /// </summary>
        /// <param name="dataDirectory">Уровень структуры каталогов, в котором проверяется наличие фалйа и его размер больше 0</param>
        /// <param name="db">Псевдоним базы данных</param>
        /// <returns></returns>
        private bool DBExist(string dataDirectory, string db)
        {
            // Builds the path from a directory and a file name; the directory comes from
            // GetDataDirectory or GetCommonDataDirectory.
            var fileInfo = new FileInfo(Path.Combine(dataDirectory, db));
            // Returns true only for an existing file longer than zero bytes, so a zero-byte
            // database is treated as missing and gets overwritten from the template.
            return fileInfo.Exists && (fileInfo.Exists ? fileInfo.Length : 0) > 0;
        }

        /// <summary>
        ///     Возвращает путь к каталогу общих данных для текущего приложения
        /// </summary>
        private string GetCommonDataDirectory =>
            _CommonDataDirectory ??
            (_CommonDataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                APP_DATA));

        /// <summary>
        ///     Путь к базе данных
        /// </summary>
        private string GetDataDirectory =>
            _DataDirectory ??
            (_DataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string);

        /// <summary>
        ///     Устанавливает путь к базе данных
        /// </summary>
        private void SetDataDirectory()
        {
            // Per-user local application data is the location of the user and update databases; it
            // is created here if absent so the copy steps can write into it.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), APP_DATA);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            // Stores the path in the AppDomain "DataDirectory" slot, the key that ADO.NET
            // "|DataDirectory|" substitution reads and that GetDataDirectory reads back.
            AppDomain.CurrentDomain.SetData("DataDirectory",
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), APP_DATA));
        }

        /// <summary>
        ///     Устанавливает тему оформления
        /// </summary>
        private void SetTheme()
        {
            // Opened read-only from the machine hive.
            var regLocal = GetRootRegistry(Registry.LocalMachine, @"Software\RENTERA\SmartStream", false);

            // Opened writable so a default theme can be saved for the user.
            var regOwn = GetRootRegistry(Registry.CurrentUser, @"Software\RENTERA\SmartStream", true);

            regLocal.GetValue("Themes", THEMES);

            // A missing value or a non-string value both give null here and fall into the default
            // branch.
            var theme = regOwn.GetValue("Theme") as string;
            if (string.IsNullOrEmpty(theme))
            {
                // Persists the first THEMES entry ("Dark") so later starts read it back instead of
                // defaulting again.
                regOwn.SetValue("Theme", THEMES.First());
                theme = THEMES.First();
            }

            // Replaces the source of the first merged dictionary, so App resources must hold at
            // least one merged dictionary; for theme "Light" the URI ends in
            // Themes/Light/Style.xaml in the design assembly.
            Current.Resources.MergedDictionaries[0].Source =
                new Uri(string.Format(@"pack://application:,,,/Telecom.Flowmeter.Design;component/Themes/{0}/Style.xaml",
                    theme), UriKind.RelativeOrAbsolute);
        }

        /// <summary>
        ///     Устанавливает культуру языка
        /// </summary>
        private void SetCulture()
        {
            // Errors are shown in a message box and swallowed here, so a culture failure does not
            // abort the rest of OnStartup.
            try
            {
                // GetCulture never throws; on any registry or culture error it falls back to the
                // current UI culture.
                var cultureInfo = GetCulture();
                // Sets the current thread's UI and formatting cultures, which drive resource
                // lookup and number and date formatting.
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                // The default thread cultures make threads created later, including thread-pool
                // work, start with the same culture.
                CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
                CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
                // WPF does not take its binding and formatting language from the thread culture,
                // so the chosen culture is converted to an XmlLanguage here.
                var uiLanguage = XmlLanguage.GetLanguage(cultureInfo.IetfLanguageTag);
                // OverrideMetadata throws if called twice for the same type, so SetCulture must
                // run only once per process, before any element is created.
                FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                    new FrameworkPropertyMetadata(uiLanguage));
                // Applies the same language to text elements, which inherit from
                // FrameworkContentElement and not from FrameworkElement.
                FrameworkContentElement.LanguageProperty.OverrideMetadata(typeof(TextElement),
                    new FrameworkPropertyMetadata(uiLanguage));
            }
            catch (Exception exception)
            {
                // Shows the failure but keeps WPF's default language and the previous thread
                // culture.
                MessageBox.Show(exception.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        ///     Возвращает культуру языка
        /// </summary>
        /// <returns></returns>
        private CultureInfo GetCulture()
        {
            // Any exception here, such as denied registry access or an unknown culture name, leads
            // to returning the current UI culture.
            try
            {
                // The user's key is opened writable because a missing language is written back
                // below.
                var regOwn = GetRootRegistry(Registry.CurrentUser, @"Software\RENTERA\SmartStream", true);

                var regLocal = GetRootRegistry(Registry.LocalMachine, @"Software\RENTERA\SmartStream", false);

                regLocal.GetValue("Languages", LANGUAGES);

                // Reads the saved culture name, for example "ru-RU"; a missing or non-string value
                // becomes null.
                var culture = regOwn.GetValue("Language") as string;

                // On first start the machine's current UI culture name is saved, so the next start
                // reads the same value from the registry.
                if (string.IsNullOrEmpty(culture))
                {
                    // Если культура не определена используем текущую культуру компьютера
                    regOwn.SetValue("Language", Thread.CurrentThread.CurrentUICulture.Name);
                    // useUserOverride false ignores the user's regional customizations and uses
                    // the culture's standard settings.
                    return new CultureInfo(Thread.CurrentThread.CurrentUICulture.Name, false);
                }
                // An unknown name throws CultureNotFoundException, which the catch turns into the
                // current UI culture.
                return new CultureInfo(culture, false);
            }
            catch
            {
                // Ошибки реестра не обрабатываются, при возникновении ошибки устанавливаем культуру текущий культуры компьютера
                return Thread.CurrentThread.CurrentUICulture;
            }
        }

        /// <summary>
        ///     Получить ключ корневого раздела реестра по пути path
        /// </summary>
        /// <param name="registryKey">Корневой раздел</param>
        /// <param name="path">путь относительно корневого раздела</param>
        /// <param name="writeble"><c>true</c> нужен ключ с доступом на запись</param>
        /// <returns></returns>
        private RegistryKey GetRootRegistry(RegistryKey registryKey, string path, bool writeble)
        {
            // Opens the subkey with the requested access; OpenSubKey returns null when the subkey
            // does not exist.
            var rootKey = registryKey.OpenSubKey(path, writeble);
            if (rootKey == null) return Registry.CurrentUser.CreateSubKey(path, true);
            return rootKey;
        }
        /// <summary>
        ///     Контроль запуска одного экземпляра приложкения
        /// </summary>
        /// <returns></returns>
        private static bool InstanceCheck()
        {
            bool createdNew;
            // initiallyOwned true takes ownership at once; createdNew is false when another
            // process already holds a mutex with this name, which marks a running instance.
            InstanceCheckMutex = new Mutex(true, "664F88F5-4173-461E-9310-523C643EB9F9", out createdNew);
            // True only for the first instance; OnStartup shuts down on false.
            return createdNew;
        }

        /// <summary>
        /// Registers every feature module by type, so the module assemblies must be referenced by
        /// this project.
        /// </summary>
        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            base.ConfigureModuleCatalog(moduleCatalog);
            // ModuleName is the short type name (e.g. "OilCalculatorModule") and must be unique in
            // the catalog; the assembly-qualified type lets Prism create it; WhenAvailable
            // initializes it at startup instead of on demand.
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(OilCalculatorModule).Name,
                ModuleType = typeof(OilCalculatorModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(CalibrationModule).Name,
                ModuleType = typeof(CalibrationModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(MeasuringPointsConfigModule).Name,
                ModuleType = typeof(MeasuringPointsConfigModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(StatusBarModule).Name,
                ModuleType = typeof(StatusBarModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(NotificationBarModule).Name,
                ModuleType = typeof(NotificationBarModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(OperationPanelModule).Name,
                ModuleType = typeof(OperationPanelModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(OperationModeChangeModule).Name,
                ModuleType = typeof(OperationModeChangeModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(AllDevicesModule).Name,
                ModuleType = typeof(AllDevicesModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(SecondaryExternalDisplayModule).Name,
                ModuleType = typeof(SecondaryExternalDisplayModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(SecondarySplitterModule).Name,
                ModuleType = typeof(SecondarySplitterModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(SecondaryPulseModule).Name,
                ModuleType = typeof(SecondaryPulseModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(SecondaryAnalogModule).Name,
                ModuleType = typeof(SecondaryAnalogModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(UnitsModule).Name,
                ModuleType = typeof(UnitsModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(SettingModule).Name,
                ModuleType = typeof(SettingModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(DisconnectModule).Name,
                ModuleType = typeof(DisconnectModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(HelpModule).Name,
                ModuleType = typeof(HelpModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(DiagnosticDeviceModule).Name,
                ModuleType = typeof(DiagnosticDeviceModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(DeviceSettingsModule).Name,
                ModuleType = typeof(DeviceSettingsModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(IoCheckModule).Name,
                ModuleType = typeof(IoCheckModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(MeterReadingModule).Name,
                ModuleType = typeof(MeterReadingModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(DeviceRegistersModule).Name,
                ModuleType = typeof(DeviceRegistersModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(DeviceDataWritingModule).Name,
                ModuleType = typeof(DeviceDataWritingModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(PathDiagnosticsModule).Name,
                ModuleType = typeof(PathDiagnosticsModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(SnapshotRegistersModule).Name,
                ModuleType = typeof(SnapshotRegistersModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(AirCalibrationModule).Name,
                ModuleType = typeof(AirCalibrationModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(ArchivesModule).Name,
                ModuleType = typeof(ArchivesModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(EventLogModule).Name,
                ModuleType = typeof(EventLogModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(ChangeLogRegisterModule).Name,
                ModuleType = typeof(ChangeLogRegisterModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(DiagnosticSessionPlayerModule).Name,
                ModuleType = typeof(DiagnosticSessionPlayerModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(DevelopmentModule).Name,
                ModuleType = typeof(DevelopmentModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(MnemoSchemeModule).Name,
                ModuleType = typeof(MnemoSchemeModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(ZeroSettingModule).Name,
                ModuleType = typeof(ZeroSettingModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(SettingReportsModule).Name,
                ModuleType = typeof(SettingReportsModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
            moduleCatalog.AddModule(new ModuleInfo
            {
                ModuleName = typeof(ShieldsModule).Name,
                ModuleType = typeof(ShieldsModule).AssemblyQualifiedName,
                InitializationMode = InitializationMode.WhenAvailable
            });
        }

        /// <summary>
        /// Region behaviors registered here are attached to each region Prism creates afterwards.
        /// </summary>
        protected override void ConfigureDefaultRegionBehaviors(IRegionBehaviorFactory regionBehaviors)
        {
            base.ConfigureDefaultRegionBehaviors(regionBehaviors);
            // AddIfMissing keeps an already registered behavior of this key in place instead of
            // throwing on the duplicate.
            regionBehaviors.AddIfMissing("DisposeClosedViewsBehavior", typeof(DisposeClosedViewsBehavior));
        }

        protected override void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
        {
            base.ConfigureRegionAdapterMappings(regionAdapterMappings);
            // Lets UniformGrid controls act as Prism regions; the adapter is resolved from the
            // container so its constructor dependencies are injected.
            regionAdapterMappings.RegisterMapping(typeof(UniformGrid), Container.Resolve<UniformGridAdapter>());
        }

        /// <summary>
        /// Runs inside base.OnStartup, so the services registered here exist only after the startup
        /// database preparation above.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The single NLog logger registered here is named after this class, so every component
            // that resolves ILogger writes under that one name.
            containerRegistry.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            // Registers the container wrapper as an instance so components can resolve it by its
            // type.
            containerRegistry.RegisterInstance(new UnityContainerExtension(containerRegistry.GetContainer()));
            
            // Each service below gets one instance per container, created on first resolve and
            // shared by all consumers.
            containerRegistry.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            containerRegistry.RegisterSingleton<INotificationService, NotificationService>();
            containerRegistry.RegisterSingleton<IModbus, ModbusService>();
            containerRegistry.RegisterSingleton<IDiagnosticDeviceService, DiagnosticDeviceService>();
            containerRegistry.RegisterSingleton<IUnitsService, UnitsService>();
            containerRegistry.RegisterSingleton<IUpdateDataBaseMigrationService, UpdateDataBaseMigrationService>();
            containerRegistry.RegisterSingleton<ISettingsService, SettingsService>();
            containerRegistry.RegisterSingleton<IDeviceDataWritingService, DeviceDataWritingService>();
            containerRegistry.RegisterSingleton<IDiagnosticSessionService, DiagnosticSessionService>();
            containerRegistry.RegisterSingleton<IBusyIndicatorService, BusyIndicatorService>();
            containerRegistry.RegisterSingleton<IStaticDeviceInfo, StaticDeviceInfoFromJsonService>();
            containerRegistry.RegisterSingleton<ICheckFirmware, CheckFirmware>();
        }

        protected override void InitializeShell(Window shell)
        {
            // The base call attaches the shell before the extra startup work below.
            base.InitializeShell(shell);
            // The handler is attached only from this point, so exceptions thrown earlier in
            // startup are not logged by it.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            // Resolving these two singletons creates them at startup rather than on first use, so
            // their constructors run now.
            Container.Resolve<IDeviceDataWritingService>();
            Container.Resolve<IDiagnosticDeviceService>();
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Resolves the registered NLog instance.
            var logger = Container.Resolve<ILogger>();
            if (logger != null)
            {
                // Logs the event arguments and then the exception object itself; the handler only
                // logs and does not stop the process from terminating.
                logger.Error(e);
                logger.Error(e.ExceptionObject);
            }
        }

        /// <summary>
        /// The shell is resolved through the service locator, which the base
        /// ConfigureServiceLocator binds to the container, so Shell's constructor dependencies are
        /// injected.
        /// </summary>
        protected override Window CreateShell() => ServiceLocator.Current.GetInstance<Shell>();

        protected override void ConfigureServiceLocator()
        {
            base.ConfigureServiceLocator();
            // Explicit mapping so the view model locator builds ShellViewModel for Shell without
            // relying on naming conventions.
            ViewModelLocationProvider.Register<Shell, ShellViewModel>();
        }
    }
}
