/*
 * Drives the view models of the device modules the way their views and dialogs would: properties
 * are set, commands executed, and dialog outcomes caught through RequestClose. Each test resolves
 * them from a fresh container that AppContainer fills the way the application does. Every service
 * there is a container singleton, so a test and the view models it resolves share one IModbus, one
 * settings service and one database service. The checks right after each Execute rely on
 * RequestClose having been raised by then. Tests that connect to the fixture's device resolve
 * IModbus before their try block and disconnect or dispose it in finally, so the connection ends
 * even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Services.Dialogs;
using Prism.Unity.Ioc;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Services.DiagnosticDevice;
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
    /// The modules that connect to the device and operate it (AllDevices, Disconnect,
    /// OperationModeChange, Development), their view models built by a container holding what
    /// Prism and App.RegisterTypes register, over the device stand-in and the test database.
    /// </summary>
    [Collection(nameof(ShellModulesCollection))]
    public class ConnectingModulesTests : IClassFixture<ModbusDeviceFixture>
    {
        /// <summary>
        /// xUnit makes this once for all tests of this class and hands it to each new instance. It
        /// supplies the device's port and connection setting, the test database and the principal.
        /// </summary>
        private readonly ModbusDeviceFixture _fixture;

        /// <summary>
        /// xUnit creates a new instance for every test, so each test starts with the fixture's
        /// principal as Thread.CurrentPrincipal on the thread running this constructor.
        /// </summary>
        public ConnectingModulesTests(ModbusDeviceFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Principal;
        }

        /// <summary>
        /// What PrismApplication and App.RegisterTypes put in the container.
        /// </summary>
        internal static IUnityContainer AppContainer()
        {
            // Each call gives a new container, so every test gets its own singletons. A service
            // resolved twice from one container is the same object.
            var container = new UnityContainer();
            var extension = new UnityContainerExtension(container);
            // The one extension is registered as both IContainerExtension and IContainerProvider.
            // Anything that takes either interface therefore resolves further types from this same
            // container and its registrations.
            container.RegisterInstance<IContainerExtension>(extension);
            container.RegisterInstance<IContainerProvider>(extension);
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterSingleton<IRegionManager, RegionManager>();
            container.RegisterSingleton<IRegionBehaviorFactory, RegionBehaviorFactory>();
            container.RegisterSingleton<IDialogService, DialogService>();
            // One logger instance serves every type that takes ILogger, and GetCurrentClassLogger
            // names it after this test class.
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<INotificationService, NotificationService>();
            container.RegisterSingleton<IModbus, ModbusService>();
            container.RegisterSingleton<IDiagnosticDeviceService, DiagnosticDeviceService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            container.RegisterSingleton<IBusyIndicatorService, BusyIndicatorService>();
            return container;
        }

        /// <summary>
        /// Single fails the test if the device types table holds no Splitter entry or more than
        /// one.
        /// </summary>
        private DeviceTypeModel DeviceType(IUnityContainer container) =>
            container.Resolve<ISqliteAccessService>().DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);

        /// <summary>
        /// Wraps the fixture database's operator account and its password into the identity a login
        /// returns.
        /// </summary>
        private IdentityModel Operator(DeviceTypeModel deviceType) =>
            new IdentityModel(_fixture.Database.Service.Users.Get(SqliteDatabaseFixture.Operator), "secret");

        private async Task ConnectAsync(IUnityContainer container, DeviceTypeModel deviceType)
        {
            // Operator is passed as a method, which the connection calls to get the identity it
            // logs in with. A false Result fails the test with the inner exception's message, or
            // with no message when InnerException is null.
            var state = await container.Resolve<IModbus>().ConnectDeviceAsync(_fixture.Setting(), CancellationToken.None, deviceType, Operator);
            Assert.True(state.Result, state.InnerException?.Message);
        }

        private static async Task DisconnectAsync(IUnityContainer container)
        {
            // The disconnect is awaited first, so it finishes before the service is disposed.
            var modbus = container.Resolve<IModbus>();
            await modbus.DisconnectDeviceAsync();
            modbus.Dispose();
        }

        [Fact]
        public async Task FoundDevice_ChosenInTheList_IsConnectedAndSaved()
        {
            var container = AppContainer();
            // Resolved before the try, so finally disconnects the same singleton that the dialog
            // and ConnectAsync used.
            var modbus = container.Resolve<IModbus>();
            try
            {
                // As AllDevicesViewModel.FindDevicesAsync: search, then the found devices dialog.
                var found = await modbus.FindDevicesAsync(_fixture.Setting(), CancellationToken.None);
                var dialog = container.Resolve<Modules.AllDevices.ViewModels.FoundDevicesViewModel>();
                IDialogResult result = null;
                dialog.RequestClose += r => result = r;
                dialog.OnDialogOpened(new DialogParameters { { "foundDevices", found } });
                // With nothing selected yet, Accept is disabled.
                Assert.False(dialog.AcceptCommand.CanExecute());

                // Single also asserts that the search found exactly one device, the fixture's.
                dialog.SelectedFoundDevice = dialog.FoundDevices.Single();
                dialog.AcceptCommand.Execute();

                // result is set by the RequestClose handler. If Accept did not close the dialog,
                // result stays null and this line throws.
                Assert.Equal(ButtonResult.OK, result.Result);
                var deviceType = result.Parameters.GetValue<DeviceTypeModel>("deviceType");
                Assert.Equal(DeviceTypeEnum.Splitter, deviceType.Code);
                // The found device's port name is the loopback address and the fixture device's
                // port, written as host:port.
                Assert.Equal($"127.0.0.1:{_fixture.Device.Port}", result.Parameters.GetValue<FindSerialSettingModel>("serialPortSetting").PortName);

                // The program then connects and logs in with the user the login dialog returns.
                await ConnectAsync(container, deviceType);
                Assert.Equal(ConnectionTypeEnum.OnLine, modbus.ConnectionType);
                // Connecting saves the device, so its id must appear among the devices stored in
                // the database.
                Assert.Contains(container.Resolve<ISqliteAccessService>().Devices.GetAll(), d => d.Id == modbus.ConnectedDevice.Device.Id);
                // The login came from Operator, whose account has the login operator.
                Assert.Equal("operator", modbus.AuthService.CurrentUser.Identity.User.Login);
            }
            finally
            {
                await DisconnectAsync(container);
            }
        }

        [Fact]
        public void Activation_RefusesAWrongSerialAndAWrongCode()
        {
            // The serial number the connection read from the device, as ConnectionService leaves it.
            const ulong serial = 1234567;
            // This is static shared state, and it is set before the dialog is resolved. The dialog
            // checks the typed serial against it.
            Services.Modbus.SharedData.MessageHolder.LastMessage = serial.ToString();
            var container = AppContainer();
            var notifications = container.Resolve<INotificationService>();
            var dialog = container.Resolve<Modules.AllDevices.ViewModels.PasswordViewModel>();
            var closed = new List<ButtonResult>();
            dialog.RequestClose += r => closed.Add(r.Result);
            // Marks the input as valid so that Accept goes on to run the serial and code checks.
            dialog.IsValid = true;

            // 1234568 is one more than the stored 1234567, so the serial check fails before the
            // code is looked at.
            dialog.Serial = serial + 1;
            dialog.Password = "wrong";
            dialog.AcceptCommand.Execute();
            // Messages.Last is the newest notification. It must be a NotifyErrorModel carrying the
            // serial mismatch text.
            Assert.Equal("Серийный номер не соответствует прибору", Assert.IsType<NotifyErrorModel>(notifications.Messages.Last()).Message);

            // With the serial now matching, the wrong code is what Accept refuses.
            dialog.Serial = serial;
            // The refused code then closes the dialog through Dispatcher.BeginInvoke with a
            // priority, which Mono's WindowsBase does not implement.
            Assert.IsType<NotImplementedException>(Record.Exception(() => dialog.AcceptCommand.Execute()));
            // The failed authorization message is recorded before the exception is thrown, which
            // is why it can be checked afterwards.
            Assert.Equal("Авторизация не пройдена", Assert.IsType<NotifyErrorModel>(notifications.Messages.Last()).Message);
            // Neither attempt closed the dialog with OK.
            Assert.DoesNotContain(ButtonResult.OK, closed);
        }

        [Fact]
        public async Task DisconnectButton_EndsTheConnection()
        {
            var container = AppContainer();
            // Connects before the panel is resolved, so the panel starts with a live connection.
            await ConnectAsync(container, DeviceType(container));
            var modbus = container.Resolve<IModbus>();
            try
            {
                var panel = container.Resolve<Modules.Disconnect.ViewModels.OperationPanelViewModel>();
                // The test does not wait on Execute. Instead it polls IsConnected every 100 ms for
                // up to 50 tries, about 5 seconds, and then checks the outcome.
                panel.DisconnectCommand.Execute();
                for (var i = 0; i < 50 && modbus.IsConnected; i++)
                    await Task.Delay(100);

                Assert.False(modbus.IsConnected);
                Assert.Equal(ConnectionTypeEnum.Disconnection, modbus.ConnectionType);
            }
            finally
            {
                // Only Dispose is called here, because the command has already disconnected.
                modbus.Dispose();
            }
        }

        [Fact]
        public void OperationPanel_IsHiddenAndShownByTheVisibilityEvent()
        {
            var container = AppContainer();
            var panel = container.Resolve<Modules.OperationPanel.ViewModels.OperationPanelViewModel>();
            // The panel starts out visible.
            Assert.True(panel.IsVisible);

            var visibility = container.Resolve<IEventAggregator>().GetEvent<Common.Events.OperationPanelVisibilityEvent>();
            // The asserts right after each Publish rely on the panel's subscriber running before
            // Publish returns.
            visibility.Publish(false);
            Assert.False(panel.IsVisible);
            visibility.Publish(true);
            Assert.True(panel.IsVisible);
            panel.Dispose();
        }

        [Fact]
        public void ModeSelection_ReturnsTheChosenMode()
        {
            var container = AppContainer();
            var dialog = container.Resolve<Modules.OperationModeChange.ViewModels.MasterChangeModeViewModel>();
            IDialogResult result = null;
            dialog.RequestClose += r => result = r;
            // Opened with Maintenance, the dialog marks that option.
            dialog.OnDialogOpened(new DialogParameters { { "operationMode", OperationModeEnum.Maintenance } });
            Assert.True(dialog.IsMaintenance);

            // Choosing Emulation and accepting returns it under the same operationMode key the
            // dialog was opened with.
            dialog.IsEmulation = true;
            dialog.AcceptCommand.Execute();

            Assert.Equal(ButtonResult.OK, result.Result);
            Assert.Equal(OperationModeEnum.Emulation, result.Parameters.GetValue<OperationModeEnum>("operationMode"));
        }

        [Fact]
        public void ChangePassword_IsAcceptedOnlyWithTheOldPasswordAndAMatchingConfirmation()
        {
            var container = AppContainer();
            var auth = container.Resolve<IModbus>().AuthService;
            // Logs the operator in first, because the dialog takes its SelectedUser from the
            // current user.
            auth.Login(container.Resolve<ISqliteAccessService>().Users.Get(SqliteDatabaseFixture.Operator), "secret");
            try
            {
                var dialog = container.Resolve<Modules.Development.ViewModels.ChangePasswordViewModel>();
                Assert.Equal("operator", dialog.SelectedUser.Login);

                dialog.NewPassword = "new";
                dialog.ConfirmPassword = "new";
                // Matching new passwords are not enough while OldPassword is empty.
                Assert.False(dialog.AcceptCommand.CanExecute());

                dialog.OldPassword = "secret";
                // "New" and "new" differ only in case, and the command stays disabled, so the
                // confirmation is compared case-sensitively.
                dialog.ConfirmPassword = "New";
                Assert.False(dialog.AcceptCommand.CanExecute());

                dialog.ConfirmPassword = "new";
                Assert.True(dialog.AcceptCommand.CanExecute());
            }
            finally
            {
                // Logs off even when an assertion fails.
                auth.Logoff();
            }
        }

        [Fact]
        public void LoadDefaultValues_OffersTheStoredConnection()
        {
            var container = AppContainer();
            var sqlite = container.Resolve<ISqliteAccessService>();
            // The test database may already hold a default connection from an earlier test or run.
            // One is added only when it does not, and the assertions compare against whatever is
            // stored.
            if (sqlite.DevelopmentConnections.GetDefault() == null)
                sqlite.DevelopmentConnections.Add(new DevelopmentConnectionModel
                {
                    Port = "COM1", Timeout = 1000, Address = 5, BaudRate = 14400, DataBits = 7,
                    Protocol = ProtocolEnum.ASCII, Parity = System.IO.Ports.Parity.Even, StopBits = System.IO.Ports.StopBits.Two
                });
            var stored = sqlite.DevelopmentConnections.GetDefault();

            // Resolving the view model is all it takes, because it reads the stored default while
            // it is built.
            var dialog = container.Resolve<Modules.Development.ViewModels.LoadDefaultValuesViewModel>();

            Assert.Equal(stored.Timeout, dialog.Timeout);
            Assert.Equal(stored.Address, dialog.AddressSelected);
            Assert.Equal(stored.DataBits, dialog.DataBitSelected);
            Assert.Equal(stored.Protocol, dialog.ProtocolSelected);
            // Parity and stop bits are offered as items, so the values they wrap are what get
            // compared.
            Assert.Equal(stored.Parity, dialog.ParitySelected.Parity);
            Assert.Equal(stored.StopBits, dialog.StopBitsSelected.StopBits);
            // A baud rate the list does not offer is left unselected.
            Assert.Equal(0, dialog.BaudRateSelected);
        }
    }
}
