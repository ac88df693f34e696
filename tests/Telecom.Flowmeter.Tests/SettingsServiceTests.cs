/*
 * Checks that a chosen theme is persisted: each Resolve builds a new container and so a new
 * service, which can see the change only by reading it back from storage. The finally block writes
 * the old theme name back.
 */
using System.Linq;
using Telecom.Flowmeter.Services.Settings;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    public class SettingsServiceTests
    {
        private static ISettingsService Resolve()
        {
            // As App.RegisterTypes registers it.
            var container = new UnityContainer();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            return container.Resolve<ISettingsService>();
        }

        [Fact]
        public void ChangedTheme_IsKeptForTheNextStart()
        {
            var settings = Resolve();
            var before = settings.GetCurrentTheme().Name;
            // First throws unless at least one theme is not selected.
            var other = settings.Themes().First(a => !a.IsSelected);
            try
            {
                Assert.True(settings.SetTheme(other));
                // Setting the theme in use again is no change.
                Assert.False(settings.SetTheme(other));

                var next = Resolve();
                Assert.Equal(other.Name, next.GetCurrentTheme().Name);
                Assert.Equal(other.Name, next.Themes().Single(a => a.IsSelected).Name);
            }
            finally
            {
                settings.WriteRegister("Theme", before);
            }
        }
    }
}
