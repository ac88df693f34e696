/*
 * Reads and writes per-user settings as named values under one current-user registry key, and
 * reads the theme and language lists from the same path under the local-machine key, falling back
 * to the built-in arrays. Each setter goes through Change, which reads the old value with the same
 * default the matching getter uses and writes only on a difference, so a setter's result says
 * whether anything was stored. ReadRegister catches every failure and returns the default, whereas
 * WriteRegister lets failures reach the caller. Session files and temporary folders get fresh GUID
 * names.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Telecom.Flowmeter.Services.Settings.Enums;
using Telecom.Flowmeter.Services.Settings.Models;

namespace Telecom.Flowmeter.Services.Settings
{
    /// <summary>
    /// Keeps the settings in the current user's registry key that App reads at start (Theme,
    /// Language); the lists of themes and languages come from the machine key, as in App.
    /// Values the registry holds natively (strings, numbers, string lists, bytes) are stored as
    /// they are, any other [Serializable] object as its BinaryFormatter bytes.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        private const string REGISTRY_PATH = @"Software\RENTERA\SmartStream";
        private const string APP_DATA = @"RENTERA\SmartStream\App_Data";
        private const string SESSIONS = "Sessions";
        private const string METROLOGY_ASSEMBLY = "Telecom.Flowmeter.Metrology";

        private readonly string[] LANGUAGES = { "en-US", "ru-RU" };
        private readonly string[] THEMES = { "Dark", "Light" };

        /// <summary>
        /// Null until MetrologyAssembly is first read. A failed load returns null, so the ??= on
        /// the property tries the load again on every later read until one succeeds.
        /// </summary>
        private MetrologyAssemblyModel _metrologyAssembly;

        /// <summary>
        /// Stored as an int by SetNotificationPosition; with nothing stored this reads 5, which is
        /// Default.
        /// </summary>
        public NotificationPositionEnum NotificationPosition =>
            (NotificationPositionEnum)ReadRegister("NotificationPosition", (int)NotificationPositionEnum.Default);

        /// <summary>
        /// Kept as an int because a bool would fall to WriteRegister's serialized branch. With
        /// nothing stored it reads 1, so animation is on by default.
        /// </summary>
        public bool IsAnimated => ReadRegister("IsAnimated", 1) != 0;

        public MetrologyAssemblyModel MetrologyAssembly => _metrologyAssembly ??= LoadMetrologyAssembly();

        public IEnumerable<CultureInfo> SupportedLanguages()
        {
            // The machine list must be a multi-string value. Cultures are built with user
            // overrides off, and ToArray builds them all now, so an unknown name throws here
            // rather than later during enumeration.
            return ReadMachine("Languages", LANGUAGES).Select(a => new CultureInfo(a, false)).ToArray();
        }

        public IEnumerable<ThemeModel> Themes()
        {
            // Names are compared with ==, which is ordinal and case-sensitive: a stored "dark"
            // marks neither "Dark" nor "Light".
            var current = GetCurrentTheme().Name;
            return ReadMachine("Themes", THEMES)
                .Select(a => new ThemeModel { Name = a, IsSelected = a == current })
                .ToArray();
        }

        /// <summary>
        /// The stored theme, or the first known theme when none is stored (as App does).
        /// </summary>
        public ThemeModel GetCurrentTheme()
        {
            // The stored name is returned as it is, without checking it against the theme list.
            var theme = ReadRegister<string>("Theme");
            if (string.IsNullOrEmpty(theme))
                theme = ReadMachine("Themes", THEMES).First();
            return new ThemeModel { Name = theme, IsSelected = true };
        }

        public bool SetTheme(ThemeModel theme)
        {
            if (theme == null || string.IsNullOrEmpty(theme.Name))
                return false;
            return Change("Theme", theme.Name);
        }

        public bool SetLanguage(CultureInfo culture)
        {
            if (culture == null)
                return false;
            return Change("Language", culture.Name);
        }

        public bool SetAnimated(bool isAnimated)
        {
            // The default of 1 matches IsAnimated. With nothing stored, SetAnimated(true) finds 1
            // equal to 1, writes nothing and returns false, while SetAnimated(false) writes 0 and
            // returns true.
            return Change("IsAnimated", isAnimated ? 1 : 0, 1);
        }

        public bool SetNotificationPosition(NotificationPositionEnum position)
        {
            // The default matches the getter, so setting Default while nothing is stored returns
            // false without writing.
            return Change("NotificationPosition", (int)position, (int)NotificationPositionEnum.Default);
        }

        public T ReadRegister<T>(string name, T defaultValue = default)
        {
            try
            {
                // Opened read-only; a missing key gives a null value and so the default.
                using var key = Registry.CurrentUser.OpenSubKey(REGISTRY_PATH, false);
                var value = key?.GetValue(name);
                if (value == null)
                    return defaultValue;
                // The registry returns int for DWORD, long for QWORD, and string, string[] or
                // byte[] for the other kinds, so asking for one of these types returns the stored
                // value directly.
                if (value is T typed)
                    return typed;
                // Bytes that were not asked for as byte[] are taken as an object serialized by
                // WriteRegister's default branch.
                if (value is byte[] bytes)
                {
                    using var stream = new MemoryStream(bytes);
                    return (T)new BinaryFormatter().Deserialize(stream);
                }
                // Other mismatches are converted: a stored DWORD 1 read as bool gives true. A
                // failed conversion, cast or deserialization lands in the catch and yields
                // defaultValue.
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch
            {
                return defaultValue;
            }
        }

        public void WriteRegister<T>(string name, T value)
        {
            // CreateSubKey opens the key for writing and creates it on first use.
            using var key = Registry.CurrentUser.CreateSubKey(REGISTRY_PATH);
            if (value == null)
            {
                // A null value removes the entry, so the next read returns the caller's default;
                // an entry that is already missing is not an error.
                key.DeleteValue(name, false);
                return;
            }
            switch ((object)value)
            {
                case string _:
                case string[] _:
                case byte[] _:
                case int _:
                case long _:
                    // SetValue takes the registry kind from the runtime type: string as a string,
                    // string[] as a multi-string, byte[] as binary, int as DWORD and long as
                    // QWORD.
                    key.SetValue(name, value);
                    break;
                default:
                    using (var stream = new MemoryStream())
                    {
                        // Anything else, bool included, is stored as serialized bytes. A type that
                        // cannot be serialized throws here, and the exception reaches the caller.
                        new BinaryFormatter().Serialize(stream, value);
                        key.SetValue(name, stream.ToArray(), RegistryValueKind.Binary);
                    }
                    break;
            }
        }

        public FileInfo CreateSession()
        {
            var directory = Directory.CreateDirectory(Path.Combine(DataDirectory, SESSIONS));
            // Local time to the second plus a 32-digit GUID keeps names apart for sessions started
            // in the same second. Only the folder is created, not the file.
            return new FileInfo(Path.Combine(directory.FullName, $"{DateTime.Now:yyyyMMdd_HHmmss}_{Guid.NewGuid():N}.session"));
        }

        public DirectoryInfo CreateTempDirectory()
        {
            // Every call makes a new GUID-named folder under the user's temp path.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// The folder App gives as DataDirectory, or the same folder under the user's local data.
        /// </summary>
        private static string DataDirectory =>
            AppDomain.CurrentDomain.GetData("DataDirectory") as string
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), APP_DATA);

        private bool Change<T>(string name, T value, T defaultValue = default)
        {
            // Reads with the same default as the getter, so a value that was never stored counts
            // as equal to that default.
            var old = ReadRegister(name, defaultValue);
            // object.Equals compares the boxed values, so ints compare by number and strings by
            // content.
            if (Equals(old, value))
                return false;
            WriteRegister(name, value);
            return true;
        }

        private static string[] ReadMachine(string name, string[] defaultValue)
        {
            try
            {
                using var key = Registry.LocalMachine.OpenSubKey(REGISTRY_PATH, false);
                // GetValue returns defaultValue when the name is absent. A value of any kind other
                // than a multi-string fails the as cast and also gives defaultValue.
                return key?.GetValue(name, defaultValue) as string[] ?? defaultValue;
            }
            catch
            {
                return defaultValue;
            }
        }

        private static MetrologyAssemblyModel LoadMetrologyAssembly()
        {
            try
            {
                // Loaded by its simple name. Any failure returns null, so MetrologyAssembly can be
                // null and a caller must check for null before reading IsValid.
                return new MetrologyAssemblyModel(Assembly.Load(METROLOGY_ASSEMBLY));
            }
            catch
            {
                return null;
            }
        }
    }
}
