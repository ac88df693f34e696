using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommonServiceLocator;
using NLog;
using Prism.Events;
using Prism.Services.Dialogs;
using Prism.Unity;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Serialize;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.Services.CheckFirmware;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.AnalogIn;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.AnalogOut;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Archive;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Counters;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DataRanges;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DateTime;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Ethernet;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.FirmwareUpgrade;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeometricExpansion;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Interfaces;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.PulseOut;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Serial;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Managers;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.ViewModels;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Exceptions;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Units;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The device of <see cref="ModbusDeviceFixture"/> plus the registers the device settings jobs
    /// under test use: the gas ultrasonic solver map (typed as SolverSettingsDto holds them) from
    /// address 200 on, the first pulse output from 400 on, the date/time, archive and network
    /// settings from 500 on and the analog in and out, corrective factor, mode, LCD, panel, data range
    /// and geometric expansion tabs from 600 on, all
    /// held by the stand-in.
    /// </summary>
    public sealed class DeviceSettingsFixture : IDisposable
    {
        /// <summary>
        /// Base addresses of the four blocks. Seed gives a float or uint two words and any other
        /// type one, so the blocks cannot run into each other: the 39 solver codes take at most 78
        /// words (200 to 277) and the time, archive and network list takes 38 (500 to 537).
        /// </summary>
        public const ushort SolverAddress = 200;
        public const ushort PulseOutAddress = 400;
        public const ushort TimeAndArchiveAddress = 500;
        public const ushort TabsAddress = 600;

        /// <summary>
        /// Names must match SolverSettingsDto property names exactly. The constructor finds each
        /// register's type through GetProperty(code.ToString()), and a name with no such property
        /// makes GetProperty return null, so the lookup throws.
        /// </summary>
        public static readonly RegisterCodeEnum[] SolverCodes =
        {
            RegisterCodeEnum.FractionCH4, RegisterCodeEnum.FractionC2H6, RegisterCodeEnum.FractionC3H8, RegisterCodeEnum.FractionC4H10i,
            RegisterCodeEnum.FractionC4H10n, RegisterCodeEnum.FractionC5H12i, RegisterCodeEnum.FractionC5H12n, RegisterCodeEnum.FractionC6H14,
            RegisterCodeEnum.FractionC7H16, RegisterCodeEnum.FractionC8H18, RegisterCodeEnum.FractionO2, RegisterCodeEnum.FractionN2,
            RegisterCodeEnum.FractionHe, RegisterCodeEnum.FractionH2, RegisterCodeEnum.FractionAr, RegisterCodeEnum.FractionCO2,
            RegisterCodeEnum.FractionCO, RegisterCodeEnum.FractionC2H4, RegisterCodeEnum.FractionNH3, RegisterCodeEnum.FractionH2S,
            RegisterCodeEnum.Humidity, RegisterCodeEnum.HumidityType, RegisterCodeEnum.HumidityP, RegisterCodeEnum.HumidityT,
            RegisterCodeEnum.DensityZero, RegisterCodeEnum.Calorific, RegisterCodeEnum.VolumeCalcMethod, RegisterCodeEnum.MassCalcMethod,
            RegisterCodeEnum.Density, RegisterCodeEnum.Compressibility, RegisterCodeEnum.DensityConst, RegisterCodeEnum.Viscosity,
            RegisterCodeEnum.TemperatureSource, RegisterCodeEnum.PressureSource, RegisterCodeEnum.TemperatureConst, RegisterCodeEnum.PressureConst,
            RegisterCodeEnum.AmbientPressure, RegisterCodeEnum.MolarMassConst, RegisterCodeEnum.KappaConst,
        };

        /// <summary>
        /// Laid out from 400 as ushort, ushort, float, float, float: Out1_P_Config at 400,
        /// Out1_Mode at 401, Out1_F_Freq at 402, Out1_K_Ratio at 404 and Out1_DutyFreq at 406,
        /// ending at 407.
        /// </summary>
        public static readonly (RegisterCodeEnum Code, Type Type)[] PulseOut =
        {
            (RegisterCodeEnum.Out1_P_Config, typeof(ushort)), (RegisterCodeEnum.Out1_Mode, typeof(ushort)),
            (RegisterCodeEnum.Out1_F_Freq, typeof(float)), (RegisterCodeEnum.Out1_K_Ratio, typeof(float)),
            (RegisterCodeEnum.Out1_DutyFreq, typeof(float)),
        };

        /// <summary>
        /// Twenty-six codes seeded from 500 with profile ids 3200 to 3225. MACAddressPart0 to Part2
        /// are one word each and consecutive, which lets the Ethernet test fill all three with one
        /// SetHoldingRegisters call.
        /// </summary>
        public static readonly (RegisterCodeEnum Code, Type Type)[] TimeAndArchive =
        {
            (RegisterCodeEnum.FlowmeterTime, typeof(uint)), (RegisterCodeEnum.SystemControl, typeof(ushort)),
            (RegisterCodeEnum.GpsTimeZone, typeof(short)), (RegisterCodeEnum.GpsTimeCorrectionMode, typeof(ushort)),
            (RegisterCodeEnum.DstTimeMarksSummer, typeof(uint)), (RegisterCodeEnum.DstTimeMarksWinter, typeof(uint)),
            (RegisterCodeEnum.DstTimeMarksEnable, typeof(ushort)),
            (RegisterCodeEnum.ArchiveConfig, typeof(ushort)), (RegisterCodeEnum.EventLogConfig, typeof(ushort)),
            (RegisterCodeEnum.ArchiveRecordTime, typeof(uint)), (RegisterCodeEnum.ArchiveCustomInterval, typeof(uint)),
            (RegisterCodeEnum.ClearingFlags, typeof(ushort)), (RegisterCodeEnum.Reg_2C0_UserDate_Local, typeof(uint)),
            (RegisterCodeEnum.MACAddressPart0, typeof(ushort)), (RegisterCodeEnum.MACAddressPart1, typeof(ushort)),
            (RegisterCodeEnum.MACAddressPart2, typeof(ushort)), (RegisterCodeEnum.AddressingMode, typeof(ushort)),
            (RegisterCodeEnum.StaticIP, typeof(uint)), (RegisterCodeEnum.NetMask, typeof(uint)), (RegisterCodeEnum.Gateway, typeof(uint)),
            (RegisterCodeEnum.PRM_DYN_IP, typeof(uint)), (RegisterCodeEnum.PRM_DYN_MASK, typeof(uint)), (RegisterCodeEnum.PRM_DYN_GW, typeof(uint)),
            (RegisterCodeEnum.SettingsTransmitProtocol1, typeof(ushort)), (RegisterCodeEnum.SettingsTransmitIp1, typeof(ushort)),
            (RegisterCodeEnum.SettingsTransmitPortConfigurationProtocol1, typeof(ushort)),
        };

        /// <summary>
        /// Thirty-six codes from 600 with profile ids 3300 to 3335. AI_Sensor_Select and
        /// AI_Sensor_Unit are adjacent one-word registers, so the analog-in test sets the sensor
        /// type and its unit with a single call at the first address.
        /// </summary>
        public static readonly (RegisterCodeEnum Code, Type Type)[] Tabs =
        {
            (RegisterCodeEnum.AI_Sensor_Select, typeof(ushort)), (RegisterCodeEnum.AI_Sensor_Unit, typeof(ushort)),
            (RegisterCodeEnum.SystemMode, typeof(ushort)), (RegisterCodeEnum.ParameterCalculatingFlowRate0, typeof(float)),
            (RegisterCodeEnum.LcdScreenRotationInterval, typeof(ushort)), (RegisterCodeEnum.LcdScreenActivityTime, typeof(ushort)),
            (RegisterCodeEnum.LcdBrightness, typeof(ushort)), (RegisterCodeEnum.LcdLanguage, typeof(ushort)), (RegisterCodeEnum.IrDaBaudrate, typeof(ushort)),
            (RegisterCodeEnum.PRM_LCD_LINE1_CODE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_LINE1_TYPE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_LINE1_PARAM_ADR, typeof(ushort)),
            (RegisterCodeEnum.PRM_LCD_LINE2_CODE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_LINE2_TYPE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_LINE2_PARAM_ADR, typeof(ushort)),
            (RegisterCodeEnum.PRM_LCD_2ND_LINE1_CODE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_2ND_LINE1_TYPE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_2ND_LINE1_PARAM_ADR, typeof(ushort)),
            (RegisterCodeEnum.PRM_LCD_2ND_LINE2_CODE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_2ND_LINE2_TYPE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_2ND_LINE2_PARAM_ADR, typeof(ushort)),
            (RegisterCodeEnum.PRM_LCD_3RD_LINE1_CODE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_3RD_LINE1_TYPE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_3RD_LINE1_PARAM_ADR, typeof(ushort)),
            (RegisterCodeEnum.PRM_LCD_3RD_LINE2_CODE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_3RD_LINE2_TYPE, typeof(ushort)), (RegisterCodeEnum.PRM_LCD_3RD_LINE2_PARAM_ADR, typeof(ushort)),
            (RegisterCodeEnum.DensityOc, typeof(float)),
            (RegisterCodeEnum.HeadType, typeof(ushort)), (RegisterCodeEnum.BoardVersion, typeof(ushort)), (RegisterCodeEnum.DevOutputDinamic_4_20mA_0, typeof(uint)),
            (RegisterCodeEnum.Field_DataRangeVolumeFlowOperatingLower, typeof(float)), (RegisterCodeEnum.Field_DataRangeVolumeFlowOperatingUpper, typeof(float)),
            (RegisterCodeEnum.GeometricExpansionTemperatureSource, typeof(ushort)), (RegisterCodeEnum.GeometricExpansionPressureConst, typeof(float)),
            (RegisterCodeEnum.KPrakUserM1, typeof(float)),
        };

        /// <summary>
        /// Register type id written into each profile. The constructor adds the rows for ids 3 and
        /// 4. Profiles typed ushort or uint refer to ids 1 and 2, which this fixture does not add,
        /// so those rows have to be in the database already. A type missing from this map makes
        /// Seed throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Type, int> TypeIds = new Dictionary<Type, int>
        {
            { typeof(ushort), 1 }, { typeof(uint), 2 }, { typeof(float), 3 }, { typeof(short), 4 },
        };

        public DeviceSettingsFixture()
        {
            Modbus = new ModbusDeviceFixture();
            using (var db = new SqliteDataAccessService())
            {
                // Code holds the CLR full name of the type, for example System.Single for float.
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 3, Code = typeof(float).FullName });
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 4, Code = typeof(short).FullName });
                // Pairs each solver code with the type of the SolverSettingsDto property of the
                // same name, so the seeded word count follows that property: a float or uint
                // property gets two words, anything else one.
                var solver = SolverCodes.Select(c => (c, typeof(SolverSettingsDto).GetProperty(c.ToString()).PropertyType));
                // Each block gets its own id base, 100 apart, which keeps profile and permission
                // ids unique as long as no block holds more than 100 codes (the largest, the
                // solver map, has 39). ToDictionary throws if a code appears in two blocks.
                Addresses = Seed(db, solver, SolverAddress, 3000).Concat(Seed(db, PulseOut, PulseOutAddress, 3100)).Concat(Seed(db, TimeAndArchive, TimeAndArchiveAddress, 3200)).Concat(Seed(db, Tabs, TabsAddress, 3300)).ToDictionary(e => e.Key, e => e.Value);
                // The codes, types and profiles added above are saved with this one call.
                db.SaveChanges();
            }
        }

        /// <summary>
        /// The device and database under the seeded registers. Tests read and write the device's
        /// holding registers through it, and its Principal is the user the test threads run as.
        /// </summary>
        public ModbusDeviceFixture Modbus { get; }

        /// <summary>
        /// Address of each seeded register code.
        /// </summary>
        public Dictionary<RegisterCodeEnum, ushort> Addresses { get; }

        /// <summary>
        /// For each entry, adds one RegisterCode, one RegisterProfile with a read/write permission
        /// for Operator, and zeroed device words, placing the entries back to back from address
        /// with ids counting up from id. Example, PulseOut from 400 with id 3100: Out1_P_Config
        /// gets 400 and id 3100, Out1_Mode gets 401 and 3101, Out1_F_Freq gets 402–403 and 3102.
        /// Returns the code-to-address map of this block only.
        /// </summary>
        private Dictionary<RegisterCodeEnum, ushort> Seed(SqliteDataAccessService db, IEnumerable<(RegisterCodeEnum Code, Type Type)> registers, ushort address, int id)
        {
            var addresses = new Dictionary<RegisterCodeEnum, ushort>();
            foreach (var (code, type) in registers)
            {
                // Floats and uints span two 16-bit Modbus words; ushort and short fit in one. The
                // same count is stored as NumberOfPoint and is used to advance the address.
                var points = type == typeof(float) || type == typeof(uint) ? 2 : 1;
                // Register code ids are the enum values, so the code row and the profile's
                // RegisterCodeId agree. A code listed twice would add its code row twice.
                db.RegisterCodes.Add(new RegisterCodeEntity { Id = (int)code, Code = code.ToString() });
                // The permission takes the profile's id as its own, so permission ids follow the
                // same ranges per block. Operator is the user every test connects as, and the
                // profile grants that user both read and write.
                db.RegisterProfiles.Add(new RegisterProfileEntity
                {
                    Id = id, FirmWareId = ModbusDeviceFixture.FirmWareId, RegisterTypeId = TypeIds[type], RegisterCategoryId = 1,
                    Name = code.ToString(), Address = address, NumberOfPoint = points, RegisterCodeId = (int)code,
                    Permissions = new List<PermissionProfileEntity>
                    {
                        new PermissionProfileEntity { Id = id, UserId = SqliteDatabaseFixture.Operator, Read = true, Write = true }
                    }
                });
                // Every seeded register starts at zero, so a test that sets nothing reads 0. For
                // example, the archive clearing test expects ClearingFlags to still be 0 after the
                // device refuses the write.
                Modbus.Device.SetHoldingRegisters(address, new ushort[points]);
                addresses[code] = address;
                // Moves past the words just seeded; the cast keeps the sum a ushort.
                address += (ushort)points;
                id++;
            }
            return addresses;
        }

        /// <summary>
        /// Turns the float's four bytes from BitConverter into two register words with the Convert
        /// extension and stores them at the address Seed recorded for the code. A code that was
        /// never seeded throws KeyNotFoundException.
        /// </summary>
        public void SetFloat(RegisterCodeEnum code, float value) => Modbus.Device.SetHoldingRegisters(Addresses[code], BitConverter.GetBytes(value).Convert());

        /// <summary>
        /// Same as SetFloat for a uint. The Ethernet and analog-out tests use it for packed
        /// four-byte values.
        /// </summary>
        public void SetUInt(RegisterCodeEnum code, uint value) => Modbus.Device.SetHoldingRegisters(Addresses[code], BitConverter.GetBytes(value).Convert());

        /// <summary>
        /// Reverse of SetFloat: reads the two words at the code's address, turns them back into
        /// bytes and then into a float.
        /// </summary>
        public float GetFloat(RegisterCodeEnum code) => Modbus.Device.GetHoldingRegisters(Addresses[code], 2).Convert().Convert<float>();

        public uint GetUInt(RegisterCodeEnum code) => Modbus.Device.GetHoldingRegisters(Addresses[code], 2).Convert().Convert<uint>();

        /// <summary>
        /// Meant for one-word registers only; on a two-word register it returns just the first
        /// word.
        /// </summary>
        public ushort GetUShort(RegisterCodeEnum code) => Modbus.Device.GetHoldingRegisters(Addresses[code], 1)[0];

        /// <summary>
        /// Disposes the owned ModbusDeviceFixture once, after the last test of the class.
        /// </summary>
        public void Dispose() => Modbus.Dispose();
    }

    /// <summary>
    /// Tests here do not run alongside other collections, because each test replaces the
    /// ServiceLocator provider and clears the ModbusEx static field, both of which the whole
    /// process shares.
    /// </summary>
    [CollectionDefinition(nameof(DeviceSettingsCollection), DisableParallelization = true)]
    public class DeviceSettingsCollection
    {
    }

    /// <summary>
    /// Jobs of the device settings module (Modules.DeviceSettings) over the services as App registers them, connected
    /// to the device stand-in. The solver tabs of all device types share one path (a
    /// SolverDeviceManager over the module's DeviceExchangeService); the pulse output, LCD, data
    /// range and corrective factor forms share the other (one WrapperRegister per field).
    /// </summary>
    [Collection(nameof(DeviceSettingsCollection))]
    public class DeviceSettingsTests : IClassFixture<DeviceSettingsFixture>, IDisposable
    {
        /// <summary>
        /// Shared by every test of the class; see the fixture for the register layout.
        /// </summary>
        private readonly DeviceSettingsFixture _fixture;
        /// <summary>
        /// Built anew for each test, since xUnit creates a new class instance per test, so
        /// singletons such as the Modbus service are never shared between tests.
        /// </summary>
        private readonly IUnityContainer _container;
        private readonly IModbus _modbus;
        /// <summary>
        /// Every DeviceExchangeResult the managers report, in order, through the handler that
        /// Manager passes them. Tests compare the whole sequence, or clear it to look only at later
        /// calls.
        /// </summary>
        private readonly List<DeviceExchangeResult> _statuses = new List<DeviceExchangeResult>();

        /// <summary>
        /// Registers as singletons the services that the settings view models and managers resolve,
        /// so every view model a test resolves shares this test's single Modbus, notification and
        /// diagnostic service.
        /// </summary>
        public DeviceSettingsTests(DeviceSettingsFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Modbus.Principal;
            _container = new UnityContainer();
            _container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            // Anything resolved here that asks for a UnityContainerExtension gets one wrapping
            // this container.
            _container.RegisterInstance(new Common.Extensions.UnityContainerExtension(_container));
            _container.RegisterSingleton<IEventAggregator, EventAggregator>();
            _container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            _container.RegisterSingleton<INotificationService, NotificationService>();
            _container.RegisterSingleton<IModbus, ModbusService>();
            _container.RegisterSingleton<ISettingsService, SettingsService>();
            _container.RegisterSingleton<IDiagnosticDeviceService, DiagnosticDeviceService>();
            _container.RegisterSingleton<IUnitsService, UnitsService>();
            _container.RegisterSingleton<IBusyIndicatorService, BusyIndicatorService>();
            // Code that resolves through CommonServiceLocator instead of constructor injection now
            // gets this test's container. The provider is global, so each test replaces the
            // previous test's provider.
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocatorAdapter(_container));
            ForgetModbusOfRegisterExtensions();
            // Resolved only after the field is cleared, so the register extensions are not left
            // holding the previous test's service.
            _modbus = _container.Resolve<IModbus>();
        }

        /// <summary>
        /// The register extensions keep the first Modbus service they meet for the process; the
        /// program has one, each test here has its own, so it is dropped before and after each.
        /// </summary>
        private static void ForgetModbusOfRegisterExtensions() =>
            typeof(ModbusEx).GetField("_ModbusService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

        private async Task ConnectAsync()
        {
            var sqlite = _fixture.Modbus.Database.Service;
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            var state = await _modbus.ConnectDeviceAsync(_fixture.Modbus.Setting(), CancellationToken.None, deviceType, _ => new IdentityModel(user, "secret"));
            Assert.True(state.Result, state.InnerException?.Message);
        }

        /// <summary>
        /// The connection serves no manager for some groups the tabs pick their registers by; the
        /// stand-in connects as a splitter and the tab then sees the group it is tested for.
        /// </summary>
        private void ShowDeviceAs(DeviceGroupEnum group) => _modbus.ConnectedDevice.Device.DeviceType.DeviceGroup.Code = group;

        /// <summary>
        /// Activates a tab as its region does and waits until its activation has read the device:
        /// only then is its read command requeried (its write command is also requeried whenever
        /// IsEnabled changes, which can happen before the read).
        /// </summary>
        private static async Task ActivateAsync(ActiveAwareDecorator tab)
        {
            // Subscribed before IsActive is set, so a CanExecuteChanged raised during activation
            // cannot be missed; TrySetResult ignores any later raises.
            var activated = new TaskCompletionSource<bool>();
            tab.ReadCommand.CanExecuteChanged += (s, e) => activated.TrySetResult(true);
            tab.IsActive = true;
            // Fails after 10 seconds if activation never requeries the read command, instead of
            // hanging the run.
            Assert.Same(activated.Task, await Task.WhenAny(activated.Task, Task.Delay(10000)));
        }

        /// <summary>
        /// Builds a device manager from the shared services, with a status handler that appends to
        /// _statuses. The factory delegate lets one helper create any manager with this
        /// four-argument constructor.
        /// </summary>
        private T Manager<T>(Func<IModbus, INotificationService, ILogger, EventHandler<DeviceExchangeResult>, T> create) =>
            create(_modbus, _container.Resolve<INotificationService>(), _container.Resolve<ILogger>(), (s, e) => _statuses.Add(e));

        /// <summary>
        /// Runs after each test. It disconnects only if still connected, since some tests
        /// disconnect on their own, then disposes the service and clears the ModbusEx field for the
        /// next test.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Wait wraps any failure of the disconnect in an AggregateException. Only one
                // holding a MissingMethodException is swallowed; any other failure still fails the
                // test.
                if (_modbus.IsConnected)
                    _modbus.DisconnectDeviceAsync().Wait();
            }
            catch (AggregateException e) when (e.InnerException is MissingMethodException)
            {
                // The diagnostic and units services answer the disconnect through
                // Dispatcher.Invoke(Action), which Mono's WindowsBase lacks; the link is closed by then.
            }
            _modbus.Dispose();
            ForgetModbusOfRegisterExtensions();
        }

        [Fact]
        public async Task SolverSettings_AreReadFromTheDeviceAndWrittenBack()
        {
            _fixture.SetFloat(RegisterCodeEnum.FractionCH4, 0.75f);
            _fixture.SetFloat(RegisterCodeEnum.KappaConst, 1.31f);
            // HumidityType is read back as a ushort, so its single word is written raw instead of
            // through SetFloat.
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.HumidityType], 2);
            await ConnectAsync();
            using (var manager = Manager((m, n, l, h) => new GasUltraSonicManager(m, n, l, h)))
            {
                // Initiated because the seeded solver codes cover this manager's map; the pitot
                // test below shows the opposite case.
                Assert.True(manager.IsInitiated);
                var settings = new SolverSettingsDto();

                Assert.True(await manager.ReadRegisters(settings));
                Assert.Equal(0.75f, settings.FractionCH4);
                Assert.Equal(1.31f, settings.KappaConst);
                Assert.Equal((ushort)2, settings.HumidityType);

                settings.FractionCH4 = 0.9f;
                settings.TemperatureSource = 3;
                Assert.True(await manager.WriteRegisters(settings));
                Assert.Equal(0.9f, _fixture.GetFloat(RegisterCodeEnum.FractionCH4));
                Assert.Equal((ushort)3, _fixture.GetUShort(RegisterCodeEnum.TemperatureSource));
                // A field left untouched after the read keeps the device's value through the
                // write.
                Assert.Equal(1.31f, _fixture.GetFloat(RegisterCodeEnum.KappaConst));
                // Each exchange reports InProcess and then its result, so two exchanges give
                // exactly four statuses and nothing else.
                Assert.Equal(new[] { DeviceExchangeResult.InProcess, DeviceExchangeResult.SuccessRead, DeviceExchangeResult.InProcess, DeviceExchangeResult.SuccessWrite }, _statuses.ToArray());
            }
        }

        [Fact]
        public async Task SolverSettings_OfADeviceLackingARegister_AreNotExchanged()
        {
            await ConnectAsync();
            // The gas pitot map names registers this device does not hold.
            using (var manager = Manager((m, n, l, h) => new GasPitotManager(m, n, l, h)))
            {
                // Not initiated because its map names codes that were never seeded. A read then
                // fails with a single NotConfigured status and an error message through the
                // notification service.
                Assert.False(manager.IsInitiated);
                Assert.False(await manager.ReadRegisters(new SolverSettingsDto()));
                Assert.Equal(DeviceExchangeResult.NotConfigured, Assert.Single(_statuses));
                Assert.Contains(_container.Resolve<INotificationService>().Messages, e => e.Message == Modules.DeviceSettings.Properties.Resources.ErrorReadFromDevice);
            }
        }

        [Fact]
        public async Task SolverSettings_AreNotWrittenOnceTheDeviceIsDisconnected()
        {
            await ConnectAsync();
            using (var manager = Manager((m, n, l, h) => new LiquidCoriolisManager(m, n, l, h)))
            {
                var settings = new SolverSettingsDto();
                Assert.True(await manager.ReadRegisters(settings));
                await _modbus.DisconnectDeviceAsync();
                // Cleared after the successful read, so the single status checked below belongs to
                // the write.
                _statuses.Clear();

                settings.PressureConst = 123f;
                // With the link closed, the manager returns false and reports only NotConnected.
                // The device word keeps its earlier value, not 123.
                Assert.False(await manager.WriteRegisters(settings));
                Assert.Equal(DeviceExchangeResult.NotConnected, Assert.Single(_statuses));
                Assert.NotEqual(123f, _fixture.GetFloat(RegisterCodeEnum.PressureConst));
            }
        }

        /// <summary>
        /// Builds the first pulse output's form. Its constructor reads the fields from the device,
        /// so the device words must be set before this is called.
        /// </summary>
        private PulseOutSettingsViewModel PulseOutSettings() => new PulseOutSettingsViewModel(
            _modbus, _container.Resolve<ILogger>(), _container.Resolve<INotificationService>(), new Junction(JunctionType.PulseOut, 1));

        [Fact]
        public async Task PulseOutSettings_WriteOnlyTheChangedField()
        {
            // P_Config holds the PulseOutParameter code as one raw word; K_Ratio and F_Freq are
            // floats.
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.Out1_P_Config], (ushort)PulseOutParameter.Mass);
            _fixture.SetFloat(RegisterCodeEnum.Out1_K_Ratio, 10f);
            _fixture.SetFloat(RegisterCodeEnum.Out1_F_Freq, 500f);
            await ConnectAsync();
            // The form reads its fields from the device as it is built.
            var settings = PulseOutSettings();

            Assert.Equal((ushort)PulseOutParameter.Mass, settings.ParameterSelectedW.Value);
            Assert.Equal(10f, settings.FactorW.Value);

            // Changed on the device after the form read it and never edited in the form, so the
            // write must leave it alone.
            _fixture.SetFloat(RegisterCodeEnum.Out1_F_Freq, 700f);
            settings.FactorW.Value = 25f;
            Assert.True(await settings.PutDataToDevice());
            Assert.Equal(25f, _fixture.GetFloat(RegisterCodeEnum.Out1_K_Ratio));
            // The frequency was not edited, so the device keeps its own newer value.
            Assert.Equal(700f, _fixture.GetFloat(RegisterCodeEnum.Out1_F_Freq));
        }

        [Fact]
        public async Task PulseOutSettings_TheDeviceRefuses_WriteFails()
        {
            _fixture.Modbus.Device.RefuseWrites(_fixture.Addresses[RegisterCodeEnum.Out1_DutyFreq], 0x16);
            await ConnectAsync();
            var settings = PulseOutSettings();
            // The field was read without trouble when the form was built, so the failure below
            // comes from the refused write alone.
            Assert.True(settings.FixedFrequencyW.IsInit);

            settings.FixedFrequencyW.Value = 50f;
            Assert.False(await settings.PutDataToDevice());
            Assert.NotEqual(50f, _fixture.GetFloat(RegisterCodeEnum.Out1_DutyFreq));
        }

        [Fact]
        public async Task PulseOutSettings_ReadAgain_ShowsTheDeviceValuesOnceItReturns()
        {
            _fixture.SetFloat(RegisterCodeEnum.Out1_K_Ratio, 10f);
            await ConnectAsync();
            var settings = PulseOutSettings();
            Assert.Equal(10f, settings.FactorW.Value);

            // Changed after the form read 10, so only a new read can show 30.
            _fixture.SetFloat(RegisterCodeEnum.Out1_K_Ratio, 30f);
            Assert.True(await settings.GetDataFromDevice());
            Assert.Equal(30f, settings.FactorW.Value);
        }

        [Fact]
        public async Task DateTime_ManualTime_IsWrittenAndTheSetTimeBitRaised()
        {
            // SystemControl starts with bit 0 set, so the check below can see that writing the
            // time keeps the bits already there.
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.SystemControl], 0x0001);
            await ConnectAsync();
            // No status handler is passed; this manager is checked only through its return values
            // and the device words.
            using (var manager = new DatetimeDeviceManager(_modbus, _container.Resolve<INotificationService>(), _container.Resolve<ILogger>(), null))
            {
                // FlowmeterTime and SystemControl, the registers this job writes, are both seeded.
                Assert.True(manager.InitRegisters());
                var time = new DateTime(2024, 5, 6, 7, 8, 9);

                Assert.True(await manager.SyncTimeManual(new DatetimeSettingsDto { TimeToWrite = time }));
                // The time is stored as the uint that ModbusConverter.ConvertDate makes of it,
                // across two words.
                Assert.Equal(ModbusConverter.ConvertDate(time), _fixture.GetUInt(RegisterCodeEnum.FlowmeterTime));
                // Bit 10 asks the meter to take the time; the bits it held stay.
                Assert.Equal((ushort)0x0401, _fixture.GetUShort(RegisterCodeEnum.SystemControl));
            }
        }

        [Fact]
        public async Task ArchiveSettings_RecordTimeIsWrittenWithItsMarker()
        {
            // ArchiveConfig is a one-word register and reads back as 3.
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.ArchiveConfig], 3);
            await ConnectAsync();
            // This manager takes the status handler directly, with no notification service.
            var manager = new ArchiveDeviceManager(_modbus, _container.Resolve<ILogger>(), (s, e) => _statuses.Add(e));
            Assert.True(manager.InitRegisters());
            var settings = new ArchiveSettingsDto();

            Assert.True(await manager.ReadRegisters(settings));
            Assert.Equal((ushort)3, settings.ArchiveConfig);

            settings.ArchiveRecordTime = 5;
            Assert.True(await manager.WriteArchiveRecordTime(settings));
            // The record time goes out with 0x40 added, so 5 is written as 69.
            Assert.Equal(5u + 0x40, _fixture.GetUInt(RegisterCodeEnum.ArchiveRecordTime));
        }

        [Fact]
        public async Task ArchiveSettings_ClearingTheDeviceRefuses_Throws()
        {
            // The device refuses writes to ClearingFlags with the code passed here.
            _fixture.Modbus.Device.RefuseWrites(_fixture.Addresses[RegisterCodeEnum.ClearingFlags], 0x16);
            await ConnectAsync();
            var manager = new ArchiveDeviceManager(_modbus, _container.Resolve<ILogger>(), (s, e) => _statuses.Add(e));
            Assert.True(manager.InitRegisters());

            // Unlike the solver managers, which report failure through a false result, this call
            // lets the service exception through, typed NotRights.
            var error = await Assert.ThrowsAsync<ModbusServiceException>(() => manager.ClearHistoryData(new ArchiveSettingsDto { ClearingFlags = 1 }));
            Assert.Equal(ExceptionType.NotRights, error.ExceptionType);
            Assert.Equal((ushort)0, _fixture.GetUShort(RegisterCodeEnum.ClearingFlags));
        }
        [Fact]
        public async Task Counters_DailySwitchTime_ReachesTheDevice()
        {
            await ConnectAsync();
            var counters = _container.Resolve<CountersViewModel>();

            // Only a time of day is set. The assertion expects it written as that time on a fixed
            // day, through ModbusConverter.ConvertDate. The check right after Execute relies on
            // the command finishing its write before it returns.
            counters.TimeSetting = new TimeSpan(10, 20, 30);
            counters.WriteCommandButton.Execute();

            Assert.Equal(ModbusConverter.ConvertDate(new DateTime(2000, 1, 1, 10, 20, 30)), _fixture.GetUInt(RegisterCodeEnum.Reg_2C0_UserDate_Local));
        }
        [Fact]
        public async Task EthernetSettings_StaticAddressAndMac_AreShownFromTheDevice()
        {
            // Three consecutive words from MACAddressPart0. Each word's low byte is shown before
            // its high byte, so 0x3412 becomes 12-34 and 0xBC9A becomes 9A-BC.
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.MACAddressPart0], 0x3412, 0x7856, 0xBC9A);
            // The address and mask are also read low byte first: 0xC0, 0xA8, 0x01, 0x64 give the
            // dotted string asserted below, and 0x00FFFFFF gives a mask whose last octet is 0.
            _fixture.SetUInt(RegisterCodeEnum.StaticIP, 0x6401A8C0);
            _fixture.SetUInt(RegisterCodeEnum.NetMask, 0x00FFFFFF);
            await ConnectAsync();
            var settings = new EthernetSettingsViewModel(_modbus, _container.Resolve<ILogger>(), _container.Resolve<INotificationService>(), new Junction(JunctionType.Ethernet));

            Assert.True(settings.IsEnabled);
            Assert.True(await settings.GetDataFromDevice());
            Assert.Equal("12-34-56-78-9A-BC", settings.MACAddress);
            // AddressingMode was seeded to zero and is not set here.
            Assert.Equal((ushort)0, settings.AddressingMode);
            Assert.Equal("192.168.1.100", settings.StaticIP);
            Assert.Equal("255.255.255.0", settings.NetMask);
        }

        [Fact]
        public async Task SerialSettings_PortConfiguration_IsSplitIntoItsFields()
        {
            // 19200 baud, even parity, two stop bits, terminating resistor on.
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.SettingsTransmitPortConfigurationProtocol1], 0x0125);
            await ConnectAsync();
            var settings = new SerialSettingsViewModel(_modbus, _container.Resolve<ILogger>(), _container.Resolve<INotificationService>(), new Junction(JunctionType.Rs485, 1));

            // 0x0125 is the sum of the four fields split out: 0x100 resistor, 0x20 baud rate, 0x4
            // stop bits and 0x1 parity. Each property keeps its bits in place rather than shifting
            // them down.
            Assert.Equal((ushort)0x20, settings.BaudRate);
            Assert.Equal((ushort)1, settings.Parity);
            Assert.Equal((ushort)4, settings.StopBit);
            Assert.Equal((ushort)0x100, settings.ResistorState);
        }

        [Fact]
        public async Task AnalogInSettings_SensorTypeAndItsUnit_AreShownFromTheDevice()
        {
            // A temperature sensor in kelvin: the type's first unit (celsius) must not replace it.
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.AI_Sensor_Select], (ushort)AnalogInSensorTypeEnum.Temperature, (ushort)AnalogInUnitTemperatureEnum.Kelvin);
            await ConnectAsync();
            var settings = new AnalogInSettingsViewModel(_modbus, _container.Resolve<ILogger>(), _container.Resolve<INotificationService>(), new Junction(JunctionType.AnalogIn, 1));

            Assert.Equal((ushort)AnalogInSensorTypeEnum.Temperature, settings.SensorType);
            // The unit list is the temperature list itself, chosen from the sensor type the device
            // holds.
            Assert.Same(settings.TemperatureUnits, settings.SensorUnits);
            Assert.Equal((ushort)AnalogInUnitTemperatureEnum.Kelvin, settings.SensorUnit);
        }

        [Fact]
        public async Task CorrectiveFactors_AChangedFactorIsWrittenOutsideOperatingModeOnly()
        {
            _fixture.SetFloat(RegisterCodeEnum.ParameterCalculatingFlowRate0, 1.5f);
            // Operating mode forbids writing the factors, as the first PutDataToDevice below
            // shows.
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.SystemMode], (ushort)OperationModeEnum.Operating);
            await ConnectAsync();
            // Must be set before the view model is resolved, because the tab picks its registers
            // by the device group.
            ShowDeviceAs(DeviceGroupEnum.FlowmeterGroup);
            var factors = _container.Resolve<CorrectiveFactorsViewModel>();
            await ActivateAsync(factors);

            var factor = factors.CorrectiveFactors[0].Wrapper;
            Assert.Equal(1.5f, factor.Value);
            factor.Value = 1.75f;
            // The edit stays in the wrapper after the refused write, so the same PutDataToDevice
            // succeeds once the meter has been switched to maintenance.
            await Assert.ThrowsAsync<InvalidOperationException>(() => factors.PutDataToDevice());
            Assert.Equal(1.5f, _fixture.GetFloat(RegisterCodeEnum.ParameterCalculatingFlowRate0));

            // The mode change goes through the diagnostic service, which the view model follows;
            // no reactivation is needed before writing again.
            Assert.True(await _container.Resolve<IDiagnosticDeviceService>().WorkModeChangeAsync(OperationModeEnum.Maintenance));
            Assert.True(await factors.PutDataToDevice());
            Assert.Equal(1.75f, _fixture.GetFloat(RegisterCodeEnum.ParameterCalculatingFlowRate0));
        }

        [Fact]
        public async Task CorrectiveFactors_OfAGalderixMeter_AreListedByItsFirmwareVersion()
        {
            _fixture.SetFloat(RegisterCodeEnum.KPrakUserM1, 0.98f);
            await ConnectAsync();
            ShowDeviceAs(DeviceGroupEnum.Galderix);
            // The Galderix list is picked by firmware version, so the version is set on the
            // connected device before the view model is resolved.
            _modbus.ConnectedDevice.Device.FirmWare.Version = (int)Common.Utils.FirmwareVersionEnum.Version_557_300_001;
            var factors = _container.Resolve<CorrectiveFactorsGalderixViewModel>();
            await ActivateAsync(factors);

            Assert.Equal(0.98f, factors.CorrectiveFactors[0].Wrapper.Value);
        }

        [Fact]
        public async Task CorrectiveFactors_WithNoneToList_HideTheBusyIndicator_AndStopFollowingTheModeOnceLeft()
        {
            var shown = new List<IBusyIndicator>();
            // Records every indicator published on the event, including the null one that hides
            // it.
            _container.Resolve<IEventAggregator>().GetEvent<BusyIndicatorEvent>().Subscribe(shown.Add);
            // No device is connected, so there is no group to pick the factors by.
            await ActivateAsync(_container.Resolve<CorrectiveFactorsViewModel>());
            // With nothing to list, the last publication is null, so the indicator does not stay
            // shown.
            Assert.Null(shown.Last());

            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.SystemMode], (ushort)OperationModeEnum.Operating);
            await ConnectAsync();
            ShowDeviceAs(DeviceGroupEnum.GasPitot);
            var factors = _container.Resolve<CorrectiveFactorsGalderixViewModel>();
            await ActivateAsync(factors);
            // Deactivated before the mode changes, so the write button must ignore the switch to
            // maintenance.
            factors.IsActive = false;

            Assert.True(await _container.Resolve<IDiagnosticDeviceService>().WorkModeChangeAsync(OperationModeEnum.Maintenance));
            Assert.False(factors.IsEnabledWriteButton);
        }

        [Fact]
        public async Task LcdScreens_AreShownFromTheDevice_AndAChosenParameterIsWrittenBack()
        {
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.LcdBrightness], 3);
            await ConnectAsync();
            // Shown as gas pitot, the group the LCD tab is tested for here.
            ShowDeviceAs(DeviceGroupEnum.GasPitot);
            var lcd = _container.Resolve<LcdSettingsViewModel>();
            await ActivateAsync(lcd);

            Assert.True(lcd.IsEnabled);
            Assert.Equal((ushort)3, lcd.LcdBrightnessW.Value);
            var screen = lcd.SelectedLcdScreen;
            // The LCD line registers were seeded as zero, so the selected screen's first parameter
            // starts with code 0.
            Assert.Equal((ushort)0, screen.SelectedParameter1.ParameterCode);

            lcd.LcdBrightnessW.Value = (ushort)7;
            // Picks the measure parameter backed by DensityOc, a float register seeded at its own
            // address.
            screen.SelectedParameter1 = screen.MeasureParameters.Single(e => e.Register == _modbus.GetRegisterByCode(RegisterCodeEnum.DensityOc));
            // One write sends both the brightness and the chosen line: its parameter code, the
            // register's address and a type code, Single for this float register.
            Assert.True(await lcd.PutDataToDevice());
            Assert.Equal((ushort)7, _fixture.GetUShort(RegisterCodeEnum.LcdBrightness));
            Assert.Equal(screen.SelectedParameter1.ParameterCode, _fixture.GetUShort(RegisterCodeEnum.PRM_LCD_LINE1_CODE));
            Assert.Equal(_fixture.Addresses[RegisterCodeEnum.DensityOc], _fixture.GetUShort(RegisterCodeEnum.PRM_LCD_LINE1_PARAM_ADR));
            Assert.Equal((ushort)TypeCodeLcd.Single, _fixture.GetUShort(RegisterCodeEnum.PRM_LCD_LINE1_TYPE));
        }

        /// <summary>
        /// Hands each dialog the module shows to the test, which opens its view model.
        /// </summary>
        internal sealed class Dialogs : IDialogService
        {
            /// <summary>
            /// Receives the dialog name, its parameters and the caller's callback. Each test's
            /// handler runs synchronously, so the dialog has already closed by the time Show or
            /// ShowDialog returns.
            /// </summary>
            private readonly Action<string, IDialogParameters, Action<IDialogResult>> _show;

            public Dialogs(Action<string, IDialogParameters, Action<IDialogResult>> show) => _show = show;

            /// <summary>
            /// Show and ShowDialog both go to the same handler, so a test does not depend on which
            /// one the module calls.
            /// </summary>
            public void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback) => _show(name, parameters, callback);

            public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback) => _show(name, parameters, callback);
        }

        [Fact]
        public async Task PanelInterface_BoardIsReadFromTheDevice_AndAJunctionIsSetInTheConfigurationDialog()
        {
            // Read by the panel view model when it is built, as the assertions right after
            // resolving it show.
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.HeadType], (ushort)HeadTypeEnum.Telecom_Flow_LF);
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.BoardVersion], 2);
            await ConnectAsync();
            IDialogResult closed = null;
            // Registered before the panel is resolved, so the panel gets this dialog service.
            _container.RegisterInstance<IDialogService>(new Dialogs((name, parameters, callback) =>
            {
                Assert.Equal("ConfigurationDialogView", name);
                var dialog = _container.Resolve<ConfigurationDialogViewModel>();
                // Keeps only the first close result; every result is also passed on to the panel's
                // callback.
                dialog.RequestClose += result => closed = closed ?? result;
                dialog.RequestClose += callback;
                dialog.OnDialogOpened(parameters);
                ((PulseOutSettingsViewModel)dialog.InViewModel).FactorW.Value = 25f;
                // Writes the edited factor while the dialog is open, then closes it, which raises
                // RequestClose.
                dialog.WriteCommand.Execute();
                dialog.CloseCommand.Execute();
            }));
            var panel = _container.Resolve<PanelInterfaceViewModel>();

            Assert.Equal(HeadTypeEnum.Telecom_Flow_LF, panel.HeadType);
            Assert.Equal(2, panel.BoardVersion);

            // Runs the dialog handler above synchronously for the pulse output junction.
            panel.ShowJunctionSettingsCommand.Execute(panel.Junctions.Single(e => e.JunctionType == JunctionType.PulseOut));
            Assert.IsType<PulseOutSettingsViewModel>(panel.JunctionSettings);
            // The factor written from inside the dialog has reached Out1_K_Ratio, at 404.
            Assert.Equal(25f, _fixture.GetFloat(RegisterCodeEnum.Out1_K_Ratio));
            // Closing hands the written settings back to the panel.
            Assert.Equal(ButtonResult.OK, closed.Result);
            Assert.IsType<PulseOutSettingsViewModel>(closed.Parameters.GetValue<BaseSettingsViewModel>("outViewModel"));
        }

        [Fact]
        public async Task AnalogOutSettings_MappingRegister_IsSplitIntoItsFourParameters()
        {
            // One byte a parameter, the first in the low byte.
            _fixture.SetUInt(RegisterCodeEnum.DevOutputDinamic_4_20mA_0, 0x0A050E02);
            await ConnectAsync();
            var settings = new AnalogOutSettingsViewModel(_modbus, _container.Resolve<ILogger>(), _container.Resolve<INotificationService>(), new Junction(JunctionType.AnalogOut, 1));

            // 0x0A050E02 split low byte first gives 0x02, 0x0E, 0x05 and 0x0A, which are 2, 14, 5
            // and 10.
            Assert.Equal(new uint[] { 2, 14, 5, 10 }, new[] { settings.MappingParameter1Selected, settings.MappingParameter2Selected, settings.MappingParameter3Selected, settings.MappingParameter4Selected });
        }

        [Fact]
        public async Task DataRanges_LowerAndUpperLimits_AreShownFromTheDevice_AndAChangedOneWrittenBack()
        {
            _fixture.SetFloat(RegisterCodeEnum.Field_DataRangeVolumeFlowOperatingLower, 1.5f);
            _fixture.SetFloat(RegisterCodeEnum.Field_DataRangeVolumeFlowOperatingUpper, 90f);
            await ConnectAsync();
            var ranges = _container.Resolve<DataRangeSettingsViewModel>();
            await ActivateAsync(ranges);

            // The ranges whose registers this device lacks are not listed.
            var range = Assert.Single(ranges.Ranges);
            // Only the two registers of the operating volume flow range were seeded, which is why
            // it is the single range listed.
            Assert.Equal(Modules.DeviceSettings.Properties.Resources.DataRangeVolumeFlowOperating, range.Title);
            Assert.Equal(1.5f, range.LowerW.Value);
            Assert.Equal(90f, range.UpperW.Value);

            // The screen's write asks in a WPF MessageBox first, which Mono lacks; the range's own write follows it.
            _fixture.SetFloat(RegisterCodeEnum.Field_DataRangeVolumeFlowOperatingLower, 2f);
            // Only the upper limit is edited; the lower limit was changed on the device after the
            // read.
            range.UpperW.Value = 95f;
            Assert.True(range.Write());
            Assert.Equal(95f, _fixture.GetFloat(RegisterCodeEnum.Field_DataRangeVolumeFlowOperatingUpper));
            // The lower limit was not edited, so the device keeps its own newer value.
            Assert.Equal(2f, _fixture.GetFloat(RegisterCodeEnum.Field_DataRangeVolumeFlowOperatingLower));
        }

        [Fact]
        public async Task GeometricExpansion_SourceAndConstant_AreShownFromTheDevice()
        {
            // Writing asks for confirmation in a WPF MessageBox first, which Mono lacks: only the read is tested.
            _fixture.Modbus.Device.SetHoldingRegisters(_fixture.Addresses[RegisterCodeEnum.GeometricExpansionTemperatureSource], 2);
            // 101.3 is stored as a float across two words.
            _fixture.SetFloat(RegisterCodeEnum.GeometricExpansionPressureConst, 101.3f);
            await ConnectAsync();
            var expansion = _container.Resolve<GeometricExpansionViewModel>();
            // The values are read during activation, which ActivateAsync waits for.
            await ActivateAsync(expansion);

            Assert.Equal((ushort)2, expansion.TemperatureSourceW.Value);
            Assert.Equal(101.3f, expansion.PressureConstW.Value);
        }

        [Fact]
        public async Task FirmwareUpgrade_ServerIsAskedWithTheKeyFromItsDialog_AndListsItsFirmware()
        {
            await ConnectAsync();
            // The firmware server stand-in offers a file for firmware version 3 and key "key".
            _modbus.ConnectedDevice.Device.FirmWare.Version = 3;
            _container.RegisterInstance<IDialogService>(new Dialogs((name, parameters, callback) =>
            {
                Assert.Equal("FirmwareUpgradeInputKeyView", name);
                var dialog = _container.Resolve<FirmwareUpgradeInputKeyViewModel>();
                dialog.RequestClose += callback;
                dialog.OnDialogOpened(parameters);
                dialog.InputKey = " key ";
                dialog.AcceptCommand.Execute();
            }));
            // Registered only here, as no other test asks the server for firmware.
            _container.RegisterSingleton<ICheckFirmware, CheckFirmware>();
            var settings = _container.Resolve<ISettingsService>();
            var before = settings.ReadRegister("FirmwareServer", "https://firmware.example");
            using (var server = new FirmwareServerStandIn())
            {
                settings.WriteRegister("FirmwareServer", server.Address);
                try
                {
                    var upgrade = _container.Resolve<FirmwareUpgradeViewModel>();
                    var listed = new TaskCompletionSource<bool>();
                    // IsCanDownload turning true marks the end of the listing.
                    upgrade.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(upgrade.IsCanDownload) && upgrade.IsCanDownload) listed.TrySetResult(true); };

                    // The check runs asynchronously; the wait below gives it 10 seconds.
                    upgrade.CheckRemoteFirmwareCommand.Execute();

                    Assert.Same(listed.Task, await Task.WhenAny(listed.Task, Task.Delay(10000)));
                    Assert.Equal("firmware-0003-000001.hex", Assert.Single(upgrade.FirmwareList).FirmwareName);
                }
                finally
                {
                    settings.WriteRegister("FirmwareServer", before);
                }
            }
        }
    }
}
