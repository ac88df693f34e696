/*
 * Tests for the secondary modules' port settings and the external display, run against the Modbus
 * device of ModbusDeviceFixture. SecondaryModulesFixture adds register types, two password users
 * and one register profile per code to the SQLite database, and lays zeroed holding registers out
 * on the device at the same addresses. Tests seed registers with Set, connect as a splitter user,
 * read and write through the modules' notifications, view models and data providers, then check
 * the registers with Get. Each test class shares one Unity container and Modbus service through
 * its class fixture. Register values and database rows therefore carry over from test to test. The
 * shared collection attribute keeps these classes from running in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Prism.Events;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Identity;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Settings;
using Prism.Regions;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Dialogs;
using Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Notifications;
using Telecom.Flowmeter.Modules.ExternalDisplay.Enums;
using Telecom.Flowmeter.Modules.ExternalDisplay.Models;
using Unity;
using Xunit;
using PulseUart = Telecom.Flowmeter.Modules.Pulse.Components.Settings.Dialogs.UartConfigureNotification;
using SplitterSettings = Telecom.Flowmeter.Modules.Splitter.Components.Settings.Notifications.SettingsConfigureNotification;
using AnalogSlave = Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications.SlaveConfigureNotification;
using AnalogChangePassword = Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications.ChangePasswordNotification;
using AnalogSettingsPanel = Telecom.Flowmeter.Modules.Analog.Components.Settings.SettingsComponentViewModel;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The device of <see cref="ModbusDeviceFixture"/> plus the secondary modules' port registers
    /// (RS232 from address 600, RS485 with the analog output settings and ranges from 700, the
    /// splitter's master and slave ports from 800, the external display's settings and screens
    /// from 1000), held by the stand-in.
    /// </summary>
    public sealed class SecondaryModulesFixture : IDisposable
    {
        /// <summary>
        /// User id of the developer added by the constructor; the service user takes the next id,
        /// 5, and the ChangePassword tests look both up by these ids.
        /// </summary>
        public const int Developer = 4;

        /// <summary>
        /// Each entry is a register code, the id of its register type and its width in 16-bit
        /// registers. Baud rates are two registers of type 2, and the analog currents and ranges
        /// are two registers of type 3, which the constructor maps to float. The order matters: the
        /// constructor assigns addresses by walking this array and advancing past each entry's
        /// width.
        /// </summary>
        private static readonly (RegisterCodeEnum Code, int TypeId, int Points)[] Registers = new[]
        {
            (RegisterCodeEnum.BaseAddressRS232, 1, 1), (RegisterCodeEnum.BaudRateRS232, 2, 2), (RegisterCodeEnum.ParityRS232, 1, 1), (RegisterCodeEnum.StopBitsRS232, 1, 1),
            (RegisterCodeEnum.BaseAddressRS485, 1, 1), (RegisterCodeEnum.BaudRateRS485, 2, 2), (RegisterCodeEnum.ParityRS485, 1, 1), (RegisterCodeEnum.StopBitsRS485, 1, 1),
            (RegisterCodeEnum.PollSlavePeriod, 1, 1), (RegisterCodeEnum.RegisterSlaveAddress, 1, 1), (RegisterCodeEnum.RegisterSlaveFormat, 1, 1),
            (RegisterCodeEnum.CurrentOutputMode, 1, 1), (RegisterCodeEnum.TestCurrent, 3, 2), (RegisterCodeEnum.MinMeasuredValue, 3, 2), (RegisterCodeEnum.MaxMeasuredValue, 3, 2),
            (RegisterCodeEnum.BaseAddress, 1, 1), (RegisterCodeEnum.BaudRateMaster1, 2, 2), (RegisterCodeEnum.ParityMaster1, 1, 1), (RegisterCodeEnum.StopBitsMaster1, 1, 1),
            (RegisterCodeEnum.WaitSymbolsMaster1, 1, 1), (RegisterCodeEnum.TimeOutMaster1, 1, 1), (RegisterCodeEnum.BaudRateMaster2, 2, 2), (RegisterCodeEnum.ParityMaster2, 1, 1),
            (RegisterCodeEnum.StopBitsMaster2, 1, 1), (RegisterCodeEnum.WaitSymbolsMaster2, 1, 1), (RegisterCodeEnum.TimeOutMaster2, 1, 1), (RegisterCodeEnum.BaudRateSlave, 2, 2),
            (RegisterCodeEnum.ParitySlave, 1, 1), (RegisterCodeEnum.StopBitsSlave, 1, 1), (RegisterCodeEnum.WaitSymbolsSlave, 1, 1),
        }.Concat(ExternalDisplayRegisters()).ToArray();

        /// <summary>
        /// The external display's settings and screen count from 1000, then the nine registers of
        /// each of its 64 screen slots (names of eight registers, factor and bar range floats).
        /// </summary>
        private static IEnumerable<(RegisterCodeEnum, int, int)> ExternalDisplayRegisters()
        {
            // Walks the settings codes by integer step, so every enum value from the language code
            // to the screen count code gets a one-register entry.
            for (var code = RegisterCodeEnum.ExternalDisplayLanguage; code <= RegisterCodeEnum.ExternalDisplayScreenCount; code++)
                yield return (code, 1, 1);
            // The external display holds 64 screen slots, which is why a screen count of 65 is the
            // first value past what the registers can hold.
            for (var slot = 0; slot < 64; slot++)
            {
                // Slot codes are reached by arithmetic, so this relies on the enum numbering each
                // slot's nine codes consecutively and the slots back to back. For example, slot 2,
                // the third screen, starts at S1ParameterNameRu + 18.
                var first = RegisterCodeEnum.ExternalDisplayS1ParameterNameRu + 9 * slot;
                // Offsets 0 and 1 are the two names as type 6 (string) over 8 registers, offsets 2
                // to 5 are single registers, and offsets 6 to 8 are type 3 (float) over 2
                // registers. Each slot thus spans 16 + 4 + 6 = 26 registers.
                for (var offset = 0; offset < 9; offset++)
                    yield return (first + offset, offset < 2 ? 6 : offset < 6 ? 1 : 3, offset < 2 ? 8 : offset < 6 ? 1 : 2);
            }
        }

        /// <summary>
        /// Adds the profiles inside one data-access context and saves once at the end, so none of
        /// the rows exist in the database until SaveChanges runs.
        /// </summary>
        public SecondaryModulesFixture()
        {
            Modbus = new ModbusDeviceFixture();
            using (var db = new SqliteDataAccessService())
            {
                // The type code is the CLR type's full name, here System.Single; the profiles with
                // type id 3 refer to it.
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 3, Code = typeof(float).FullName });
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 6, Code = typeof(string).FullName });
                // A developer and a service user with passwords, both of the splitter's device type.
                var splitter = new List<DeviceTypeEntity> { db.DeviceTypes.Find((int)DeviceTypeEnum.Splitter) };
                // Both users are tied to the splitter device type, the type the tests connect
                // with. That is what makes them the users the ChangePassword tests expect to see
                // listed.
                db.Users.Add(new UserEntity { Id = Developer, Name = "Разработчик", NameEn = "Developer", Login = UsersEnum.Developer.ToString(), CodeOnDevice = 10, Order = 4, HasPassword = true, DeviceTypes = splitter });
                db.Users.Add(new UserEntity { Id = Developer + 1, Name = "Сервис", NameEn = "Service", Login = UsersEnum.Service.ToString(), CodeOnDevice = 9, Order = 3, HasPassword = true, DeviceTypes = splitter });
                // Addresses start at 600 for RS232, and the loop below jumps to new bases for the
                // other blocks. Profile ids count up from 6000 in step with the array.
                ushort address = 600;
                var id = 6000;
                foreach (var (code, typeId, points) in Registers)
                {
                    // The jumps start the RS485, splitter and external display blocks on fixed
                    // bases. For example, RS232 fills 600 to 604 (base address 600, baud rate
                    // 601-602, parity 603, stop bits 604), so the next free address would be 605,
                    // but RS485 starts over at 700.
                    if (code == RegisterCodeEnum.BaseAddressRS485) address = 700;
                    if (code == RegisterCodeEnum.BaseAddress) address = 800;
                    if (code == RegisterCodeEnum.ExternalDisplayLanguage) address = 1000;
                    // Each code appears once in Registers, so each code row is added once.
                    db.RegisterCodes.Add(new RegisterCodeEntity { Id = (int)code, Code = code.ToString() });
                    // Gives the operator and the developer read and write permission on every
                    // profile. The permission ids are id and id + 10000, which stay apart while
                    // fewer than 10000 profiles are added.
                    db.RegisterProfiles.Add(new RegisterProfileEntity
                    {
                        Id = id, FirmWareId = ModbusDeviceFixture.FirmWareId, RegisterTypeId = typeId, RegisterCategoryId = 1,
                        Name = code.ToString(), Address = address, NumberOfPoint = points, RegisterCodeId = (int)code,
                        Permissions = new List<PermissionProfileEntity>
                        {
                            new PermissionProfileEntity { Id = id, UserId = SqliteDatabaseFixture.Operator, Read = true, Write = true },
                            new PermissionProfileEntity { Id = id + 10000, UserId = Developer, Read = true, Write = true },
                        }
                    });
                    // Records where the code landed so that Set, Get and the tests' refused ranges
                    // address the same registers the profile names.
                    Addresses[code] = address;
                    // Creates the registers as zeros, so a register that no test has set reads as
                    // 0. The refused-screen test relies on this when it expects eight zeros.
                    Modbus.Device.SetHoldingRegisters(address, new ushort[points]);
                    // Advances by the entry's width. For example, after BaudRateRS232 at 601 with
                    // 2 points, the next code lands on 603.
                    address += (ushort)points;
                    id++;
                }
                db.SaveChanges();
            }
        }

        public ModbusDeviceFixture Modbus { get; }

        /// <summary>
        /// Filled by the constructor, and holds the first register of each code in Registers.
        /// </summary>
        public Dictionary<RegisterCodeEnum, ushort> Addresses { get; } = new Dictionary<RegisterCodeEnum, ushort>();

        /// <summary>
        /// Writes the values from the code's first register onward, so a two-register value such as
        /// a baud rate needs both words passed in one call.
        /// </summary>
        public void Set(RegisterCodeEnum code, params ushort[] values) => Modbus.Device.SetHoldingRegisters(Addresses[code], values);

        /// <summary>
        /// Reads points registers from the code's first register; the names of a screen need 8 and
        /// the floats 2.
        /// </summary>
        public ushort[] Get(RegisterCodeEnum code, int points = 1) => Modbus.Device.GetHoldingRegisters(Addresses[code], (ushort)points);

        /// <summary>
        /// Left null until Services is first read, so Dispose only touches a Modbus service that
        /// was actually created.
        /// </summary>
        private IUnityContainer _services;

        /// <summary>
        /// The services of the port tests, built once for all of them: the device managers'
        /// register maps keep the Modbus service they first find.
        /// </summary>
        public IUnityContainer Services => _services ??= CreateServices();

        /// <summary>
        /// Registers each shared service as a singleton, so every resolve in the port tests gets
        /// the same Modbus, settings and notification service.
        /// </summary>
        private static IUnityContainer CreateServices()
        {
            var container = new UnityContainer();
            container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            // The register maps of the device managers find the Modbus service through it.
            container.RegisterInstance(new Common.Extensions.UnityContainerExtension(container));
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            container.RegisterSingleton<IModbus, ModbusService>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            container.RegisterSingleton<INotificationService, NotificationService>();
            return container;
        }

        /// <summary>
        /// Disposes the container's Modbus service first, and only when Services was built. It then
        /// disposes the device fixture underneath it.
        /// </summary>
        public void Dispose()
        {
            _services?.Resolve<IModbus>().Dispose();
            Modbus.Dispose();
        }
    }

    /// <summary>
    /// The port settings of the secondary modules (Pulse Modules.Pulse, Analog Modules.Analog, Splitter Modules.Splitter) read from and written to
    /// the device stand-in through their configuration notifications, as the settings dialogs do.
    /// The dialogs themselves confirm a write with a MessageBox, which Mono lacks.
    /// </summary>
    [Collection(nameof(DeviceSettingsCollection))]
    public class SecondaryModulesTests : IClassFixture<SecondaryModulesFixture>, IDisposable
    {
        private readonly SecondaryModulesFixture _fixture;
        private readonly IUnityContainer _container;
        private readonly IModbus _modbus;

        /// <summary>
        /// xUnit builds an instance per test, so each test sets the fixture's principal on
        /// Thread.CurrentPrincipal and takes the shared Modbus singleton from the fixture's
        /// container.
        /// </summary>
        public SecondaryModulesTests(SecondaryModulesFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Modbus.Principal;
            _container = fixture.Services;
            _modbus = _container.Resolve<IModbus>();
        }

        /// <summary>
        /// Connects as the given user, by default the operator, with the splitter device type. The
        /// identity callback hands back that user with a fixed password. On failure, the assert
        /// message carries the inner exception's message.
        /// </summary>
        private async Task ConnectAsync(int userId = SqliteDatabaseFixture.Operator)
        {
            var sqlite = _fixture.Modbus.Database.Service;
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(userId);
            var state = await _modbus.ConnectDeviceAsync(_fixture.Modbus.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
        }

        /// <summary>
        /// Runs after each test and disconnects it, so the next test's ConnectAsync starts from a
        /// closed link on the same Modbus service.
        /// </summary>
        public void Dispose()
        {
            if (_modbus.IsConnected)
                _modbus.DisconnectDeviceAsync().Wait();
        }

        /// <summary>
        /// Seeds bus address 17, baud 19200, parity 1 and stop bits 2, reads them back, then writes
        /// address 5 and baud 115200. After a successful write, the model the write was built from
        /// also shows the new address.
        /// </summary>
        [Fact]
        public async Task PulseUart_IsReadFromTheDeviceAndWrittenBack()
        {
            _fixture.Set(RegisterCodeEnum.BaseAddressRS232, 17);
            _fixture.Set(RegisterCodeEnum.BaudRateRS232, BitConverter.GetBytes(19200u).Convert());
            _fixture.Set(RegisterCodeEnum.ParityRS232, 1);
            _fixture.Set(RegisterCodeEnum.StopBitsRS232, 2);
            await ConnectAsync();

            using (var read = new PulseUart(_modbus, LogManager.GetCurrentClassLogger()))
            {
                Assert.True(await read.ReadFromDevice());
                Assert.Equal((ushort?)17, read.ResultModel.BusAddress);
                Assert.Equal((uint?)19200, read.ResultModel.BaudRate);
                Assert.Equal((ushort?)1, read.ResultModel.Parity);
                Assert.Equal((ushort?)2, read.ResultModel.StopBit);

                using (var write = new PulseUart(_modbus, LogManager.GetCurrentClassLogger(), read.ResultModel))
                {
                    write.Model.BusAddress = 5;
                    write.Model.BaudRate = 115200;
                    write.IsValid = true;
                    Assert.True(await write.WriteToDevice());
                    Assert.Equal(new ushort[] { 5 }, _fixture.Get(RegisterCodeEnum.BaseAddressRS232));
                    Assert.Equal(115200u, _fixture.Get(RegisterCodeEnum.BaudRateRS232, 2).Convert().Convert<uint>());
                    Assert.Equal((ushort?)5, read.ResultModel.BusAddress);
                }
            }
        }

        /// <summary>
        /// Seeds the RS485 address, baud rate and upper range, reads them, then shows that a write
        /// with IsValid false returns false and leaves register 700 at 3.
        /// </summary>
        [Fact]
        public async Task AnalogSlave_WithItsRange_IsReadAndAnInvalidOneIsNotWritten()
        {
            _fixture.Set(RegisterCodeEnum.BaseAddressRS485, 3);
            _fixture.Set(RegisterCodeEnum.BaudRateRS485, BitConverter.GetBytes(9600u).Convert());
            _fixture.Set(RegisterCodeEnum.MaxMeasuredValue, BitConverter.GetBytes(250.5f).Convert());
            await ConnectAsync();

            using (var slave = new AnalogSlave(_modbus, LogManager.GetCurrentClassLogger()))
            {
                Assert.True(await slave.ReadFromDevice());
                Assert.Equal((ushort?)3, slave.Model.BusAddress);
                Assert.Equal((uint?)9600, slave.Model.BaudRate);
                Assert.Equal((float?)250.5f, slave.Model.MaxValue);

                slave.Model.BusAddress = 9;
                slave.IsValid = false;
                Assert.False(await slave.WriteToDevice());
                Assert.Equal(new ushort[] { 3 }, _fixture.Get(RegisterCodeEnum.BaseAddressRS485));
            }
        }

        /// <summary>
        /// Opens the analog settings panel as the developer and catches the dialog context its
        /// command raises. The context is read after the panel is disposed, and a null context
        /// means the request never fired.
        /// </summary>
        [Fact]
        public async Task ChangePassword_OfAPanelOpenedByADeveloper_ListsTheUsersOfTheDeviceType()
        {
            await ConnectAsync(SecondaryModulesFixture.Developer);
            AnalogChangePassword dialog = null;
            using (var panel = _container.Resolve<AnalogSettingsPanel>())
            {
                panel.ChangePasswordDialogRequest.Raised += (sender, e) => dialog = (AnalogChangePassword)e.Context;
                panel.ChangePasswordCommand.Execute();
            }

            Assert.Equal(new[] { "Developer", "Service" }, dialog.Users.Select(a => a.Login).OrderBy(a => a));
            Assert.Equal(SecondaryModulesFixture.Developer, dialog.SelectedUser.Id);
        }

        /// <summary>
        /// With the developer's HasPassword cleared, only the service user is offered, but the
        /// developer stays the selected user.
        /// </summary>
        [Fact]
        public async Task ChangePassword_OfAPanelOpenedByADeveloperWithoutAPassword_SelectsTheDeveloper()
        {
            await ConnectAsync(SecondaryModulesFixture.Developer);
            // The users table is shared with the other tests, so the finally block restores the
            // flag even when an assert throws.
            SetHasPassword(SecondaryModulesFixture.Developer, false);
            try
            {
                AnalogChangePassword dialog = null;
                using (var panel = _container.Resolve<AnalogSettingsPanel>())
                {
                    panel.ChangePasswordDialogRequest.Raised += (sender, e) => dialog = (AnalogChangePassword)e.Context;
                    panel.ChangePasswordCommand.Execute();
                }

                Assert.Equal(new[] { "Service" }, dialog.Users.Select(a => a.Login));
                Assert.Equal(SecondaryModulesFixture.Developer, dialog.SelectedUser.Id);
            }
            finally
            {
                SetHasPassword(SecondaryModulesFixture.Developer, true);
            }
        }

        /// <summary>
        /// Uses its own short-lived data-access context and saves at once, so the change is in the
        /// database before the panel reads the users.
        /// </summary>
        private static void SetHasPassword(int userId, bool hasPassword)
        {
            using (var db = new SqliteDataAccessService())
            {
                db.Users.Find(userId).HasPassword = hasPassword;
                db.SaveChanges();
            }
        }

        /// <summary>
        /// After a normal read of the splitter ports, writes to the four registers from the base
        /// address (800 to 803) are refused. The write then returns false, leaving register 800 and
        /// the read model's bus address at 7.
        /// </summary>
        [Fact]
        public async Task SplitterSettings_AreReadAndAWriteTheDeviceRefusesFails()
        {
            _fixture.Set(RegisterCodeEnum.BaseAddress, 7);
            _fixture.Set(RegisterCodeEnum.BaudRateMaster2, BitConverter.GetBytes(57600u).Convert());
            _fixture.Set(RegisterCodeEnum.TimeOutMaster1, 300);
            await ConnectAsync();

            using (var read = new SplitterSettings(_modbus, LogManager.GetCurrentClassLogger()))
            {
                Assert.True(read.IsInitiated);
                Assert.True(await read.ReadFromDevice());
                Assert.Equal((ushort?)7, read.ResultModel.BusAddress);
                Assert.Equal((uint?)57600, read.ResultModel.Master2BaudRate);
                Assert.Equal((ushort?)300, read.ResultModel.Master1TimeOut);

                using (var write = new SplitterSettings(_modbus, LogManager.GetCurrentClassLogger(), read.ResultModel))
                {
                    write.Model.BusAddress = 8;
                    write.IsValid = true;
                    _fixture.Modbus.Device.RefuseWrites(_fixture.Addresses[RegisterCodeEnum.BaseAddress], 4);
                    Assert.False(await write.WriteToDevice());
                    Assert.Equal(new ushort[] { 7 }, _fixture.Get(RegisterCodeEnum.BaseAddress));
                    Assert.Equal((ushort?)7, read.ResultModel.BusAddress);
                }
            }
        }

        /// <summary>
        /// Loads a default development connection only when none exists, because the database
        /// outlives this test. It then drives the development page through a child container and a
        /// scripted dialog service.
        /// </summary>
        [Fact]
        public async Task DevelopmentPage_ChangesAPasswordOnTheDevice_AndLoadsDefaultValuesThroughTheChosenPort()
        {
            await ConnectAsync(SecondaryModulesFixture.Developer);
            var sqlite = _container.Resolve<ISqliteAccessService>();
            if (sqlite.DevelopmentConnections.GetDefault() == null)
                sqlite.DevelopmentConnections.Add(new DevelopmentConnectionModel
                {
                    Port = "COM1", Timeout = 100, Address = 1, BaudRate = 9600, DataBits = 8,
                    Protocol = ProtocolEnum.RTU, Parity = System.IO.Ports.Parity.None, StopBits = System.IO.Ports.StopBits.One
                });
            // The page's services as App registers them.
            var page = _container.CreateChildContainer();
            // Registered on a child container, so these page services do not leak into the
            // container the other port tests share.
            page.RegisterInstance<Prism.Ioc.IContainerProvider>(new Prism.Unity.Ioc.UnityContainerExtension(page));
            page.RegisterSingleton<IRegionManager, RegionManager>();
            page.RegisterSingleton<IRegionBehaviorFactory, RegionBehaviorFactory>();
            page.RegisterSingleton<IBusyIndicatorService, BusyIndicatorService>();
            // The delegate receives every dialog the page asks for by name. Any name other than
            // the two handled here fails the Assert.Equal below.
            page.RegisterInstance<IDialogService>(new DeviceSettingsTests.Dialogs((name, parameters, callback) =>
            {
                // The change-password dialog's accept needs WPF's MessageBox, which Mono lacks: its OK is handed in.
                if (name == "ChangePasswordView")
                {
                    // Accepts the change-password dialog for the service user with the password
                    // new, which sends the page on to the device write.
                    callback(new DialogResult(ButtonResult.OK, new DialogParameters { { "login", UsersEnum.Service.ToString() }, { "password", "new" } }));
                    return;
                }
                Assert.Equal("LoadDefaultValuesView", name);
                var load = page.Resolve<Modules.Development.ViewModels.LoadDefaultValuesViewModel>();
                load.RequestClose += callback;
                // As the dialog's view sets it.
                load.IsValid = true;
                // A port name that cannot be opened, so loading defaults is expected to fail and
                // report this name in its error.
                load.PortNameSelected = "/dev/flowmeter-no-such-port";
                load.BaudRateSelected = 9600;
                load.AcceptCommand.Execute();
            }));
            // Resolved from the same container the page uses, so the page's notifications land in
            // this service's Messages.
            var messages = page.Resolve<INotificationService>();
            using (var development = page.Resolve<Modules.Development.ViewModels.DevelopmentViewModel>())
            {
                // The splitter keeps no passwords, so the device refuses the change.
                development.ChangePasswordCommand.Execute();
                Assert.Equal(Modules.Development.Properties.Resources.PasswordNotChanged, messages.Messages.Last().Message);

                development.LoadDefaultValuesCommand.Execute();
                // Loading defaults completes later than the command returns, so this waits up to
                // 50 × 100 ms = 5 s for the failure message. If it never comes, the asserts below
                // report it.
                for (var i = 0; i < 50 && !messages.Messages.Last().Message.StartsWith(Modules.Development.Properties.Resources.DefaultValuesNotLoaded); i++)
                    await Task.Delay(100);
                Assert.IsType<Services.Notification.Models.NotifyErrorModel>(messages.Messages.Last());
                Assert.StartsWith(Modules.Development.Properties.Resources.DefaultValuesNotLoaded, messages.Messages.Last().Message);
                Assert.Contains("/dev/flowmeter-no-such-port", messages.Messages.Last().Message);
            }
        }
    }

    /// <summary>
    /// The services as App registers them, connected once to the device of
    /// <see cref="SecondaryModulesFixture"/>: the external display's register maps keep the Modbus
    /// service they first find, so its tests share one. Prism's dialog service shows a WPF window,
    /// which Mono lacks; here a dialog's view model is built by the container by Prism's naming
    /// convention, opened with the parameters and filled in by <see cref="FillDialog"/>.
    /// </summary>
    public sealed class ExternalDisplayFixture : IDialogService, IDisposable
    {
        /// <summary>
        /// Device is initialized before this body runs, so the database rows and registers exist
        /// before the application's container is built.
        /// </summary>
        public ExternalDisplayFixture()
        {
            Container = ConnectingModulesTests.AppContainer();
            Container.RegisterInstance(new Common.Extensions.UnityContainerExtension(Container));
            Container.RegisterInstance<IDialogService>(this);
        }

        /// <summary>
        /// Connects on the first call, under the principal the test thread carries.
        /// </summary>
        public async Task ConnectAsync()
        {
            // The connection is opened once and kept for the whole class, since
            // ExternalDisplayTests has no Dispose that would close it.
            if (Modbus.IsConnected)
                return;
            var sqlite = Device.Modbus.Database.Service;
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            var state = await Modbus.ConnectDeviceAsync(Device.Modbus.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
        }

        public SecondaryModulesFixture Device { get; } = new SecondaryModulesFixture();

        public IUnityContainer Container { get; }

        /// <summary>
        /// Resolved on each use from the container, so Dispose and the tests all reach the service
        /// the container holds.
        /// </summary>
        public IModbus Modbus => Container.Resolve<IModbus>();

        /// <summary>
        /// Must be set by a test before a dialog is shown: Show calls it without a null check.
        /// </summary>
        public Action<IDialogAware> FillDialog { get; set; }

        /// <summary>
        /// Maps a dialog name to a view model type in ConfigurationViewModel's namespace. For
        /// example, ScreenEditView becomes ScreenEditViewModel. RequestClose is wired to the
        /// caller's callback, so applying the dialog returns its result. A name with no such type
        /// makes GetType return null.
        /// </summary>
        public void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            var type = typeof(ConfigurationViewModel).Assembly.GetType(typeof(ConfigurationViewModel).Namespace + "." + name + "Model");
            var viewModel = (IDialogAware)Container.Resolve(type);
            viewModel.RequestClose += callback;
            viewModel.OnDialogOpened(parameters);
            // Runs after OnDialogOpened, so the test fills a view model that already holds the
            // opened parameters, such as the screen being edited.
            FillDialog(viewModel);
        }

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback) => Show(name, parameters, callback);

        /// <summary>
        /// Disconnects first and then disposes the Modbus service, and only then the device fixture
        /// beneath it.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (Modbus.IsConnected)
                    Modbus.DisconnectDeviceAsync().Wait();
            }
            catch (AggregateException e) when (e.InnerException is MissingMethodException)
            {
                // The diagnostic service answers the disconnect through Dispatcher.Invoke(Action),
                // which Mono's WindowsBase lacks; the link is closed by then.
            }
            Modbus.Dispose();
            Device.Dispose();
        }
    }

    /// <summary>
    /// The external display module (Modules.ExternalDisplay): its configuration and screens read from and written to
    /// the device stand-in through the configuration dialog's view model, the screen dialog's view
    /// model and the data provider they use. The configuration dialog confirms a write in a
    /// MessageBox (WPF, which Mono lacks), so writes go through the provider as it does then.
    /// </summary>
    [Collection(nameof(DeviceSettingsCollection))]
    public class ExternalDisplayTests : IClassFixture<ExternalDisplayFixture>
    {
        private readonly ExternalDisplayFixture _fixture;
        private readonly SecondaryModulesFixture _device;

        /// <summary>
        /// Sets the device fixture's principal on the thread for each test, the same way the port
        /// tests do.
        /// </summary>
        public ExternalDisplayTests(ExternalDisplayFixture fixture)
        {
            _fixture = fixture;
            _device = fixture.Device;
            Thread.CurrentPrincipal = _device.Modbus.Principal;
        }

        /// <summary>
        /// Pads to 16 characters with NULs and encodes with code page 1251, one byte per character,
        /// giving the 8 registers of a name. For example, Flow becomes 4 letters and 12 zeros,
        /// which is 8 words. A text longer than 16 characters is not cut.
        /// </summary>
        private static ushort[] Text(string text) => System.Text.Encoding.GetEncoding(1251).GetBytes(text.PadRight(16, '\0')).Convert();

        /// <summary>
        /// Opens the configuration dialog's view model with the given model. The reads below fill
        /// this same instance, as the asserts on it show.
        /// </summary>
        private async Task<ConfigurationViewModel> OpenAsync(ConfigurationModel configuration)
        {
            await _fixture.ConnectAsync();
            var viewModel = _fixture.Container.Resolve<ConfigurationViewModel>();
            viewModel.OnDialogOpened(new DialogParameters { { "configuration", configuration } });
            return viewModel;
        }

        /// <summary>
        /// The read finishes after the command returns. This polls every 50 ms for up to 10 s while
        /// the second item of BusyIndicator is true.
        /// </summary>
        private static async Task ReadAsync(ConfigurationViewModel viewModel)
        {
            viewModel.ReadCommand.Execute();
            for (var i = 0; i < 200 && viewModel.BusyIndicator.Item2; i++)
                await Task.Delay(50);
        }

        /// <summary>
        /// Writes through a fresh provider on the shared Modbus service and disposes it afterwards,
        /// as the dialog does once the write is confirmed.
        /// </summary>
        private async Task<bool> WriteAsync(ConfigurationModel configuration)
        {
            using (var provider = new ConfigurationDataProvider(_fixture.Modbus, LogManager.GetCurrentClassLogger()))
                return await provider.WriteToDevice(configuration);
        }

        [Fact]
        public async Task Configuration_IsReadFromTheDeviceAndWrittenBack()
        {
            // A screen count of 1 makes the read take only the first slot, so Screens holds
            // exactly one screen built from the S1 registers.
            _device.Set(RegisterCodeEnum.ExternalDisplayLanguage, 1);
            _device.Set(RegisterCodeEnum.ExternalDisplaySlaveAddress, 17);
            _device.Set(RegisterCodeEnum.ExternalDisplayScreenCount, 1);
            _device.Set(RegisterCodeEnum.ExternalDisplayS1ParameterNameEn, Text("Flow"));
            _device.Set(RegisterCodeEnum.ExternalDisplayS1DataUnits, 19);
            _device.Set(RegisterCodeEnum.ExternalDisplayS1AdjustFactor, BitConverter.GetBytes(2.5f).Convert());
            var shown = new ConfigurationModel();
            var viewModel = await OpenAsync(shown);

            await ReadAsync(viewModel);
            Assert.Equal((ushort?)1, shown.Settings.Language);
            Assert.Equal((ushort?)17, shown.Settings.SlaveAddress);
            var screen = Assert.Single(shown.Screens);
            Assert.Equal("Flow", screen.ParameterNameEn);
            Assert.Equal((ushort)19, screen.DataUnit);
            Assert.Equal(2.5f, screen.AdjustFactor);

            // Edits the view model's configuration and checks the device registers afterwards: the
            // slave address and the first slot's two-register factor.
            viewModel.Configuration.Settings.SlaveAddress = 5;
            viewModel.Configuration.Screens[0].AdjustFactor = 4f;
            Assert.True(await WriteAsync(viewModel.Configuration));
            Assert.Equal(new ushort[] { 5 }, _device.Get(RegisterCodeEnum.ExternalDisplaySlaveAddress));
            Assert.Equal(4f, _device.Get(RegisterCodeEnum.ExternalDisplayS1AdjustFactor, 2).Convert().Convert<float>());
        }

        /// <summary>
        /// Adding a screen is not run here: the add command's handler also holds the MessageBox
        /// of a full display, which Mono cannot load.
        /// </summary>
        [Fact]
        public async Task Screen_EditedInItsDialogAndMovedFirst_IsWrittenToTheFirstSlot()
        {
            // Screens are written in list order: the first screen goes to slot S1, the second to
            // S2, and the screen count register takes the list's length.
            var configuration = new ConfigurationModel { Settings = SettingsModel.CreateDefault() };
            configuration.Screens.Add(new ScreenModel { ParameterNameRu = "Расход", ParameterNameEn = "Flow", DataUnit = 19 });
            configuration.Screens.Add(new ScreenModel { ParameterNameRu = "T", ParameterNameEn = "T", DataUnit = 32 });
            var viewModel = await OpenAsync(configuration);
            // Runs inside EditCommand when the fixture shows the screen dialog. It picks the
            // pressure group and unit 12, renames the screen, sets register address 200 and
            // applies, all before EditCommand returns.
            _fixture.FillDialog = dialog =>
            {
                var screen = (ScreenEditViewModel)dialog;
                screen.SelectedDataGroup = HartDataGroupEnum.Pressure;
                screen.SelectedDataUnit = 12;
                screen.Screen.ParameterNameRu = "Давление";
                screen.Screen.ParameterNameEn = "Pressure";
                screen.Screen.RegAddress = 200;
                screen.IsValid = true;
                screen.ApplyCommand.Execute();
            };

            viewModel.SelectedScreen = viewModel.Configuration.Screens[1];
            viewModel.EditCommand.Execute();
            // Moves the edited second screen to the top, so the write puts Pressure in S1 and Flow
            // in S2.
            viewModel.MoveUpCommand.Execute();

            Assert.True(await WriteAsync(viewModel.Configuration));
            Assert.Equal(new ushort[] { 2 }, _device.Get(RegisterCodeEnum.ExternalDisplayScreenCount));
            Assert.Equal(Text("Pressure"), _device.Get(RegisterCodeEnum.ExternalDisplayS1ParameterNameEn, 8));
            Assert.Equal(new ushort[] { 200 }, _device.Get(RegisterCodeEnum.ExternalDisplayS1RegAddress));
            Assert.Equal(new ushort[] { 12 }, _device.Get(RegisterCodeEnum.ExternalDisplayS1DataUnits));
            Assert.Equal(Text("Flow"), _device.Get(RegisterCodeEnum.ExternalDisplayS2ParameterNameEn, 8));
        }

        /// <summary>
        /// The screen dialog is not modal: another screen may be selected before it is applied.
        /// </summary>
        [Fact]
        public async Task Screen_EditedWhileAnotherIsSelected_IsWrittenToItsOwnSlot()
        {
            var configuration = new ConfigurationModel { Settings = SettingsModel.CreateDefault() };
            configuration.Screens.Add(new ScreenModel { ParameterNameRu = "Level", ParameterNameEn = "Level", DataUnit = 32 });
            configuration.Screens.Add(new ScreenModel { ParameterNameRu = "Speed", ParameterNameEn = "Speed", DataUnit = 32 });
            var viewModel = await OpenAsync(configuration);
            _fixture.FillDialog = dialog =>
            {
                var screen = (ScreenEditViewModel)dialog;
                screen.Screen.ParameterNameRu = "Height";
                screen.Screen.ParameterNameEn = "Height";
                // Changes the selection to the first screen while the dialog is still open. The
                // asserts show the edit still lands on the second screen, the one the dialog
                // opened with.
                viewModel.SelectedScreen = viewModel.Configuration.Screens[0];
                screen.IsValid = true;
                screen.ApplyCommand.Execute();
            };

            viewModel.SelectedScreen = viewModel.Configuration.Screens[1];
            viewModel.EditCommand.Execute();

            Assert.True(await WriteAsync(viewModel.Configuration));
            Assert.Equal(Text("Level"), _device.Get(RegisterCodeEnum.ExternalDisplayS1ParameterNameEn, 8));
            Assert.Equal(Text("Height"), _device.Get(RegisterCodeEnum.ExternalDisplayS2ParameterNameEn, 8));
        }

        [Fact]
        public async Task Configuration_AScreenTheDeviceRefuses_FailsAndLeavesItUnwritten()
        {
            // Three screens, so the third slot is written. No other test in this class writes more
            // than two screens, so S3's registers still hold their initial zeros.
            var configuration = new ConfigurationModel { Settings = SettingsModel.CreateDefault() };
            foreach (var name in new[] { "One", "Two", "Three" })
                configuration.Screens.Add(new ScreenModel { ParameterNameRu = name, ParameterNameEn = name, DataUnit = 32 });
            await _fixture.ConnectAsync();
            // Refuses writes to the first four of the eight registers of S3's Russian name. The
            // connection is opened first, and the refusal is set after it.
            _device.Modbus.Device.RefuseWrites(_device.Addresses[RegisterCodeEnum.ExternalDisplayS3ParameterNameRu], 4);

            Assert.False(await WriteAsync(configuration));
            Assert.Equal(Text("Two"), _device.Get(RegisterCodeEnum.ExternalDisplayS2ParameterNameEn, 8));
            // S2 holds its name, but S3's English name is still eight zeros, so the failed write
            // left the third slot unwritten.
            Assert.Equal(new ushort[8], _device.Get(RegisterCodeEnum.ExternalDisplayS3ParameterNameEn, 8));
        }

        [Fact]
        public async Task Configuration_WithMoreScreensThanTheDisplayHolds_IsNotTaken()
        {
            _device.Set(RegisterCodeEnum.ExternalDisplaySlaveAddress, 9);
            // 65 is one more than the 64 slots the display holds, so the read is rejected.
            _device.Set(RegisterCodeEnum.ExternalDisplayScreenCount, 65);
            var shown = new ConfigurationModel();
            var viewModel = await OpenAsync(shown);

            await ReadAsync(viewModel);
            // The slave address, seeded as 9, is not taken either, so the whole read is dropped
            // rather than just the screens, and an exchange error is notified.
            Assert.Null(shown.Settings.SlaveAddress);
            Assert.Empty(shown.Screens);
            Assert.Contains(_fixture.Container.Resolve<INotificationService>().Messages, e => e.Message == Modules.ExternalDisplay.Properties.Resources.MessageExchangeError);
        }
    }
}
