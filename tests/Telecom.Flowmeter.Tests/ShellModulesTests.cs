/*
 * Tests the shell's units page, status bar, notification bar and help view models, each resolved
 * from a Unity container registered the way the application registers its services. All the
 * classes join one collection that xUnit runs without parallelism, because their fixtures change
 * process-wide state. The units test checks that a chosen unit reaches a new page through the
 * database. The status bar test connects to the device through ModbusService and follows the bar
 * through connecting, clock polling and disconnecting. The notification and help tests check what
 * lands in the NotificationService list.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Events;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.Modules.Help.ViewModels;
using Telecom.Flowmeter.Modules.NotificationBar.ViewModels;
using Telecom.Flowmeter.Modules.StatusBar.ViewModels;
using Telecom.Flowmeter.Modules.Units.ViewModels;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Notification.Models;
using Telecom.Flowmeter.Services.Settings;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The modules that App's catalog names, over the test database; run alone, since each test
    /// database fixture points the process-wide |DataDirectory| at its own folder.
    /// </summary>
    [CollectionDefinition(nameof(ShellModulesCollection), DisableParallelization = true)]
    public class ShellModulesCollection
    {
    }

    /// <summary>
    /// The units page (UnitsModule) over the test database, its services registered as
    /// App.RegisterTypes registers them.
    /// </summary>
    [Collection(nameof(ShellModulesCollection))]
    public class UnitsModuleTests : IClassFixture<SqliteDatabaseFixture>
    {
        /// <summary>
        /// xUnit constructs the class once per test, so seeding is guarded: if any mode row exists
        /// the data is already there, and adding the same ids again is skipped.
        /// </summary>
        public UnitsModuleTests(SqliteDatabaseFixture db)
        {
            using (var data = new SqliteDataAccessService())
            {
                if (data.UnitsModes.Any())
                    return;
                var distance = new UnitsEntity { Id = 1, Code = nameof(UnitsEnum.Distance), Name = "Длина", NameEn = "Distance" };
                data.Units.Add(distance);
                data.UnitsValues.Add(new UnitsValueEntity { Id = 1, UnitsId = 1, Code = "m", Name = "Meter", NameEn = "Meter", Caption = "м", CaptionEn = "m", Formula = 1 });
                data.UnitsValues.Add(new UnitsValueEntity { Id = 2, UnitsId = 1, Code = "mm", Name = "Millimeter", NameEn = "Millimeter", Caption = "мм", CaptionEn = "mm", Formula = 1000 });
                // The single mode row is AsInDevice with no chosen value, so the page starts with
                // the group not custom.
                data.UnitsModes.Add(new UnitsModeEntity { Id = 1, UnitsId = 1, Mode = (int)UnitsModeEnum.AsInDevice });
                data.SaveChanges();
            }
        }

        /// <summary>
        /// Both pages in a test come from this one container, so they share the singleton
        /// NotificationService and SqliteAccessService.
        /// </summary>
        private static IUnityContainer Container()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            container.RegisterSingleton<INotificationService, NotificationService>();
            return container;
        }

        [Fact]
        public void ChosenUnit_IsSavedForTheNextVisit()
        {
            var container = Container();
            // Unity builds the concrete view model without a registration, and the view model
            // loads its groups through the registered services.
            var page = container.Resolve<UnitsViewModel>();
            var distance = page.Items.Single();
            Assert.False(distance.IsCustom);

            // The mode switch and the value choice both come before saving, and the save reports
            // its success through the notification service.
            distance.Mode = UnitsModeEnum.CustomSettings;
            distance.SelectedValue = distance.Values.Single(v => v.Id == 2);
            page.SaveCommand.Execute();

            Assert.IsType<NotifySuccessModel>(container.Resolve<INotificationService>().Messages.Last());
            // A second view model is checked rather than the first, so the mode and value have to
            // come back from the database and not from the page's own state.
            var again = container.Resolve<UnitsViewModel>().Items.Single();
            Assert.True(again.IsCustom);
            Assert.Equal(2, again.SelectedValue.Id);
        }
    }

    /// <summary>
    /// The status bar (StatusBarModule) over a connection to the device stand-in, its view model
    /// and the services registered as StatusBarModule and App.RegisterTypes register them.
    /// </summary>
    [Collection(nameof(ShellModulesCollection))]
    public class StatusBarModuleTests : IClassFixture<ModbusDeviceFixture>
    {
        private readonly ModbusDeviceFixture _fixture;

        public StatusBarModuleTests(ModbusDeviceFixture fixture)
        {
            _fixture = fixture;
            // The principal comes from the fixture and is set in the constructor, so it is current
            // on the test thread before any service is resolved.
            Thread.CurrentPrincipal = fixture.Principal;
        }

        [Fact]
        public async Task Connection_AndDeviceTime_AreShownUntilDisconnect()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<IModbus, ModbusService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            // Registered as a singleton, so bar is the one instance the connection updates.
            container.RegisterSingleton<StatusBarViewModel, StatusBarViewModel>();
            var bar = container.Resolve<StatusBarViewModel>();
            var modbus = container.Resolve<IModbus>();
            Assert.False(bar.IsConnected);
            Assert.Equal(string.Empty, bar.DeviceName);

            var sqlite = _fixture.Database.Service;
            // Single throws unless exactly one Splitter device type exists. The callback ignores
            // its argument and always supplies the operator's identity.
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            var state = await modbus.ConnectDeviceAsync(_fixture.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            // If the connection fails, the inner exception's message becomes the assertion's
            // failure text.
            Assert.True(state.Result, state.InnerException?.Message);
            try
            {
                Assert.True(bar.IsConnected);
                Assert.Equal(ConnectionTypeEnum.OnLine, bar.ConnectionType);
                Assert.NotEqual(string.Empty, bar.DeviceName);
                // The device clock is polled once a second.
                for (var i = 0; i < 50 && bar.DeviceTime == null; i++)
                    await Task.Delay(100);
                // The loop waits at most 50 × 100 ms = 5 s, roughly five clock polls, before this
                // assertion fails.
                Assert.NotNull(bar.DeviceTime);
            }
            finally
            {
                // Disconnecting in finally releases the device connection for later tests even
                // when an assertion fails.
                await modbus.DisconnectDeviceAsync();
            }
            // After disconnecting, the bar is back in its initial state: not connected, with an
            // empty name and no time.
            Assert.False(bar.IsConnected);
            Assert.Equal(string.Empty, bar.DeviceName);
            Assert.Null(bar.DeviceTime);
            modbus.Dispose();
        }
    }

    /// <summary>
    /// The notification bar (NotificationBarModule) over the notification service, registered as
    /// App.RegisterTypes registers it.
    /// </summary>
    [Collection(nameof(ShellModulesCollection))]
    public class NotificationBarModuleTests : IClassFixture<SqliteDatabaseFixture>
    {
        public NotificationBarModuleTests(SqliteDatabaseFixture db)
        {
        }

        [Fact]
        public void Bar_ListsMessagesNewestFirst_AndDeletesThem()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            container.RegisterSingleton<INotificationService, NotificationService>();
            var bar = container.Resolve<NotificationBarViewModel>();
            var notifications = container.Resolve<INotificationService>();
            var changed = 0;
            // Only Messages changes are counted, so two shown messages give exactly 2 whatever
            // other properties notify.
            bar.PropertyChanged += (s, e) => changed += e.PropertyName == nameof(bar.Messages) ? 1 : 0;

            notifications.ShowInfo("first");
            notifications.ShowWarning("second");

            Assert.Equal(2, changed);
            // The bar lists messages newest first, so the warning comes before the info.
            Assert.Equal(new[] { "second", "first" }, bar.Messages.Select(m => m.Message));
            // Deleting by item removes only that message, ClearCommand then empties the rest, and
            // MessageCount follows.
            bar.DeleteCommand.Execute(bar.Messages[0]);
            Assert.Equal("first", bar.Messages.Single().Message);
            bar.ClearCommand.Execute();
            Assert.Empty(bar.Messages);
            Assert.Equal(0, bar.MessageCount);
        }
    }

    /// <summary>
    /// The help button (HelpModule); no help file is installed beside the tests.
    /// </summary>
    [Collection(nameof(ShellModulesCollection))]
    public class HelpModuleTests : IClassFixture<SqliteDatabaseFixture>
    {
        public HelpModuleTests(SqliteDatabaseFixture db)
        {
        }

        [Fact]
        public void MissingHelpFile_IsReportedAsAWarning()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            container.RegisterSingleton<INotificationService, NotificationService>();
            var help = container.Resolve<HelpViewModel>();

            // No help file exists beside the test assembly, so the command warns instead of
            // opening one.
            help.ShowHelpCommand.Execute();

            // Exactly one message must be present; it must be a warning, and its text must contain
            // the path that was looked up.
            var warning = Assert.IsType<NotifyWarningModel>(container.Resolve<INotificationService>().Messages.Single());
            Assert.Contains(help.HelpFilePath, warning.Message);
        }
    }
}
