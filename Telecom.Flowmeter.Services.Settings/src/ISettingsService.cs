using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Telecom.Flowmeter.Services.Settings.Enums;
using Telecom.Flowmeter.Services.Settings.Models;

namespace Telecom.Flowmeter.Services.Settings
{
    /// <summary>
    /// The user's program settings. Setters return true when the stored value changed; theme and
    /// language take effect at the next start.
    /// </summary>
    public interface ISettingsService
    {
        NotificationPositionEnum NotificationPosition { get; }
        bool IsAnimated { get; }
        MetrologyAssemblyModel MetrologyAssembly { get; }
        IEnumerable<CultureInfo> SupportedLanguages();
        IEnumerable<ThemeModel> Themes();
        ThemeModel GetCurrentTheme();
        bool SetTheme(ThemeModel theme);
        bool SetLanguage(CultureInfo culture);
        bool SetAnimated(bool isAnimated);
        bool SetNotificationPosition(NotificationPositionEnum position);
        /// <summary>
        /// Reads a stored value by name, or defaultValue when none is stored or it cannot be read.
        /// </summary>
        T ReadRegister<T>(string name, T defaultValue = default);
        void WriteRegister<T>(string name, T value);
        /// <summary>
        /// A new, not yet created file for a diagnostic session recording.
        /// </summary>
        FileInfo CreateSession();
        /// <summary>
        /// A new empty directory for temporary files.
        /// </summary>
        DirectoryInfo CreateTempDirectory();
    }
}
