using System.Globalization;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Settings.Enums;
using Telecom.Flowmeter.Services.UpdateDataBaseMigration;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The settings page (SettingModule) built by the container as App registers its services.
    /// Saving ends in a WPF message box and restart, which Mono cannot load, so only what the page
    /// shows of the stored settings is checked here.
    /// </summary>
    [Collection(nameof(ShellModulesCollection))]
    public class SettingsModuleTests : IClassFixture<SqliteDatabaseFixture>
    {
        [Fact]
        public void SettingsPage_ShowsTheStoredSettings()
        {
            var container = ConnectingModulesTests.AppContainer();
            container.RegisterSingleton<IUpdateDataBaseMigrationService, UpdateDataBaseMigrationService>();
            var settings = container.Resolve<ISettingsService>();
            var position = settings.NotificationPosition;
            var animated = settings.IsAnimated;
            var culture = CultureInfo.CurrentUICulture;
            try
            {
                // App starts with the UI culture of the stored language.
                CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
                settings.SetNotificationPosition(NotificationPositionEnum.TopRight);
                settings.SetAnimated(!animated);

                var page = container.Resolve<Modules.Settings.ViewModels.SettingsViewModel>();

                Assert.Equal(NotificationPositionEnum.TopRight, page.SelectedPosition.NotificationPosition);
                Assert.Equal(!animated, page.IsAnimated);
                Assert.Equal(settings.GetCurrentTheme().Name, page.SelectedTheme.Name);
                Assert.Equal(5, page.Positions.Count);
                Assert.Equal("ru-RU", page.SelectedLanguage.Name);
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
                settings.SetNotificationPosition(position);
                settings.SetAnimated(animated);
            }
        }
    }
}
