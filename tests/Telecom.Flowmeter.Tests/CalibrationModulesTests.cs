/*
 * Integration tests that drive the calibration and diagnostics modules against the Modbus device
 * held by ModbusDeviceFixture. Two fixtures add register profiles to that device's database at
 * fixed address blocks, from 600 and from 700, zero those registers on the device, and offer Get
 * and Set helpers that read or write the raw holding registers by register code. Each test class
 * builds the application's Unity container through ConnectingModulesTests.AppContainer, points
 * CommonServiceLocator at it and clears the static Modbus field of ModbusEx. Each test then
 * connects as a device type and user, drives a view model or model, and polls registers or
 * notification messages with Until before asserting. Dispose disconnects, disposes the services
 * and clears the static field again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommonServiceLocator;
using Prism.Unity;
using NLog;
using Prism.Events;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.Calibration.EventArgs;
using Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic;
using Telecom.Flowmeter.Services.Units;
using GasPitot = Telecom.Flowmeter.Modules.Calibration.ViewModels.GasPitot;
using GasUltraSonic = Telecom.Flowmeter.Modules.Calibration.ViewModels.GasUltraSonic;
using LiquidCoriolis = Telecom.Flowmeter.Modules.Calibration.ViewModels.LiquidCoriolis;
using LiquidUltraSonic = Telecom.Flowmeter.Modules.Calibration.ViewModels.LiquidUltraSonic;
using CalibrationResources = Telecom.Flowmeter.Modules.Calibration.Properties.Resources;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.Modules.AirCalibration.Services;
using Telecom.Flowmeter.Modules.OilCalculator.ViewModels;
using Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Notification;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// The device of <see cref="ModbusDeviceFixture"/> plus ushort registers for the calculator
    /// choice and product (oil calculator, Modules.OilCalculator) and the scale and offset (path diagnostics, Modules.PathDiagnostics),
    /// and a float register for the air calibration's adjust factor (Modules.AirCalibration), from address 600 on.
    /// </summary>
    public sealed class CalibrationModulesFixture : IDisposable
    {
        /// <summary>
        /// The order fixes the addresses: CalculatorChoice 600, Product 601, DotsPerPeriod 602,
        /// CentralDot 603, and Calibration_AdjustFactor 604 to 605, because a float takes two
        /// registers and each ushort takes one.
        /// </summary>
        public static readonly RegisterCodeEnum[] Codes =
        {
            RegisterCodeEnum.CalculatorChoice, RegisterCodeEnum.Product, RegisterCodeEnum.DotsPerPeriod, RegisterCodeEnum.CentralDot,
            RegisterCodeEnum.Calibration_AdjustFactor,
        };

        /// <summary>
        /// Runs once for all tests of the class, since xUnit shares an IClassFixture. It commits
        /// the profile rows before any test connects, so the connection's register map already
        /// contains them.
        /// </summary>
        public CalibrationModulesFixture()
        {
            Modbus = new ModbusDeviceFixture();
            // A fresh data access context. Nothing reaches the database until SaveChanges at the
            // end of the loop.
            using (var db = new SqliteDataAccessService())
            {
                // Register type 3 is the float type that the adjust factor's profile points to.
                // The ushort profiles use type id 1, which this constructor does not add.
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 3, Code = typeof(float).FullName });
                ushort address = 600;
                // Profile ids run from 3600 with the address. Each profile's single permission
                // reuses the profile's id.
                int id = 3600;
                foreach (var code in Codes)
                {
                    // A float spans two 16-bit holding registers. Every other code here is a
                    // single ushort.
                    var points = code == RegisterCodeEnum.Calibration_AdjustFactor ? 2 : 1;
                    db.RegisterCodes.Add(new RegisterCodeEntity { Id = (int)code, Code = code.ToString() });
                    // Every profile belongs to the fixture's firmware and gives the operator user
                    // both read and write, so the operator connected in ConnectAsync may use all
                    // of them.
                    db.RegisterProfiles.Add(new RegisterProfileEntity
                    {
                        Id = id, FirmWareId = ModbusDeviceFixture.FirmWareId, RegisterTypeId = points == 2 ? 3 : 1, RegisterCategoryId = 1,
                        Name = code.ToString(), Address = address, NumberOfPoint = points, RegisterCodeId = (int)code,
                        Permissions = new List<PermissionProfileEntity>
                        {
                            new PermissionProfileEntity { Id = id, UserId = SqliteDatabaseFixture.Operator, Read = true, Write = true }
                        }
                    });
                    // Zeroes the profile's registers on the device, so a test reads known values
                    // until something writes them.
                    Modbus.Device.SetHoldingRegisters(address, new ushort[points]);
                    Addresses[code] = address;
                    address += (ushort)points;
                    id++;
                }
                db.SaveChanges();
            }
        }

        public ModbusDeviceFixture Modbus { get; }

        public Dictionary<RegisterCodeEnum, ushort> Addresses { get; } = new Dictionary<RegisterCodeEnum, ushort>();

        /// <summary>
        /// Reads the single register at the code's address, for the ushort codes only. A code
        /// missing from Addresses throws KeyNotFoundException.
        /// </summary>
        public ushort Get(RegisterCodeEnum code) => Modbus.Device.GetHoldingRegisters(Addresses[code], 1)[0];

        /// <summary>
        /// Reads the two registers of a float, turns them into bytes with Convert and then into a
        /// float. These are the same extension conversions that the services use, so the word order
        /// matches what they wrote.
        /// </summary>
        public float GetFloat(RegisterCodeEnum code) => Modbus.Device.GetHoldingRegisters(Addresses[code], 2).Convert().Convert<float>();

        public void Dispose() => Modbus.Dispose();
    }

    /// <summary>
    /// Jobs of the calibration and diagnostics modules over the services as App registers them,
    /// connected to the device stand-in.
    /// </summary>
    [Collection(nameof(DeviceSettingsCollection))]
    public class CalibrationModulesTests : IClassFixture<CalibrationModulesFixture>, IDisposable
    {
        /// <summary>
        /// Shared by every test of the class: registers written by one test are still on the device
        /// for the next.
        /// </summary>
        private readonly CalibrationModulesFixture _fixture;
        private readonly IUnityContainer _container;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own container and its
        /// own IModbus.
        /// </summary>
        public CalibrationModulesTests(CalibrationModulesFixture fixture)
        {
            _fixture = fixture;
            // The services read the current principal to learn the user. It is set before anything
            // is resolved.
            Thread.CurrentPrincipal = fixture.Modbus.Principal;
            _container = ConnectingModulesTests.AppContainer();
            // Registers the Common.Extensions wrapper over this container as an instance, so code
            // that resolves that wrapper reaches this test's container.
            _container.RegisterInstance(new Common.Extensions.UnityContainerExtension(_container));
            // Code that resolves through ServiceLocator.Current gets this test's container, not
            // the one a previous test installed.
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocatorAdapter(_container));
            // Cleared at the start as well as in Dispose, so nothing a previous test left in that
            // static field stays in use.
            ForgetModbusOfRegisterExtensions();
        }

        /// <summary>
        /// Uses reflection to set the private static _ModbusService of ModbusEx to null. If that
        /// field is renamed, GetField returns null and this line throws NullReferenceException.
        /// </summary>
        private static void ForgetModbusOfRegisterExtensions() =>
            typeof(ModbusEx).GetField("_ModbusService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

        /// <summary>
        /// Connects as the Splitter device type. The identity callback ignores its argument and
        /// always returns the operator with the password "secret".
        /// </summary>
        private async Task ConnectAsync()
        {
            var sqlite = _fixture.Modbus.Database.Service;
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == DeviceTypeEnum.Splitter);
            var user = sqlite.Users.Get(SqliteDatabaseFixture.Operator);
            var state = await _container.Resolve<IModbus>().ConnectDeviceAsync(_fixture.Modbus.Setting(), CancellationToken.None, deviceType, _ => new Services.Modbus.Models.IdentityModel(user, "secret"));
            // On failure the assertion message carries the inner exception's text, so a refused
            // connection shows why.
            Assert.True(state.Result, state.InnerException?.Message);
        }

        /// <summary>
        /// Polls every 50 ms, at most 100 times, so it waits about five seconds at most. It returns
        /// quietly when the condition never holds and leaves the failure to the assertion that
        /// follows.
        /// </summary>
        private static async Task Until(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
                await Task.Delay(50);
        }

        /// <summary>
        /// Runs after every test, including a failed one, so a test does not leave a connection
        /// open for the next.
        /// </summary>
        public void Dispose()
        {
            var modbus = _container.Resolve<IModbus>();
            try
            {
                // A test that failed before connecting has no open link; disconnecting is then
                // skipped.
                if (modbus.IsConnected)
                    modbus.DisconnectDeviceAsync().Wait();
            }
            catch (AggregateException e) when (e.InnerException is MissingMethodException)
            {
                // The diagnostic service answers the disconnect through Dispatcher.Invoke(Action),
                // which Mono's WindowsBase lacks; the link is closed by then.
            }
            // Disposed even when the disconnect threw the filtered exception above.
            modbus.Dispose();
            ForgetModbusOfRegisterExtensions();
        }

        /// <summary>
        /// Choosing environ 0x01 and writing must switch the calculator choice on and store product
        /// 1 on the device.
        /// </summary>
        [Fact]
        public async Task ReducedDensity_ChosenProduct_SwitchesTheCalculatorOnAndReachesTheDevice()
        {
            await ConnectAsync();
            var viewModel = _container.Resolve<ReducedDensityViewModel>();

            viewModel.SelectedEnviron = 0x01;
            viewModel.WriteCommand.Execute();

            // The write runs asynchronously, so the test waits for Product, the register it
            // expects to change, before checking both values.
            await Until(() => _fixture.Get(RegisterCodeEnum.Product) == 1);
            Assert.Equal((ushort)1, _fixture.Get(RegisterCodeEnum.CalculatorChoice));
            Assert.Equal((ushort)1, _fixture.Get(RegisterCodeEnum.Product));
        }

        [Fact]
        public async Task ScaleAndOffset_ChangedCentralDot_IsWrittenToTheDevice()
        {
            await ConnectAsync();
            var viewModel = _container.Resolve<ScaleAndOffsetViewModel>();

            // Only the central dot is changed. The asserts check that it reaches register 603.
            viewModel.CentralDotW.Value = (ushort)7;
            viewModel.WriteCommand.Execute();

            var notifications = _container.Resolve<INotificationService>();
            // Waits for any message, the point at which the save has finished, then requires that
            // the message be the saved one and not an error.
            await Until(() => notifications.Messages.Any());
            Assert.Equal((ushort)7, _fixture.Get(RegisterCodeEnum.CentralDot));
            Assert.Contains(notifications.Messages, e => e.Message == Modules.PathDiagnostics.Properties.Resources.RegisterDataSaved);
        }

        [Fact]
        public async Task AirCalibration_ConstantFactor_IsWrittenToTheDeviceAndReadBack()
        {
            await ConnectAsync();
            // The manager is disposed at the end of the block even when an assertion fails.
            using (var manager = _container.Resolve<ConstantFactorCalibrationDeviceManager>())
            {
                Assert.True(manager.IsInitiated);
                // 1.25 is exact in binary, so the float written and the float read back compare
                // equal with no tolerance.
                Assert.True(await manager.WriteRegisters(new ConstantFactorCalibrationDeviceManager.Dto { AdjustFactor = 1.25f }, true));
                Assert.Equal(1.25f, _fixture.GetFloat(RegisterCodeEnum.Calibration_AdjustFactor));

                // The read goes to the device and not to a cached value, so it checks the layout
                // round trip of the float.
                var read = await manager.ReadRegisters();
                Assert.True(read.IsSuccess);
                Assert.Equal(1.25f, read.Result.AdjustFactor);
            }
        }
    }

    /// <summary>
    /// The device of <see cref="ModbusDeviceFixture"/> seen as the meters the bench calibration (Modules.Calibration)
    /// serves: a gas ultrasonic (type 1200, whose sound-speed calculator writes the projections), a
    /// liquid ultrasonic, a gas pitot and a liquid Coriolis type on its firmware, with the
    /// authorization, name, time, mode, settings, path (Row1) and pitot registers from address 700
    /// on, and a service user.
    /// </summary>
    public sealed class CalibrationBenchFixture : IDisposable
    {
        /// <summary>
        /// The user id of the service user this fixture adds. The pitot tests connect as this user.
        /// </summary>
        public const int ServiceUser = 3;

        /// <summary>
        /// Each entry is a code, an optional path or measuring point prefix, a CLR type and a
        /// register count. Addresses follow in order from 700: AuthControl 700, Authorization 701
        /// to 716, DeviceName 717 to 724, FlowmeterTime 725 to 726, SystemMode 727, and so on. A
        /// code may appear with two prefixes, such as PROJ_ANGLE_REGISTER for Row1 and Row2. Each
        /// pair gets its own address and its own profile.
        /// </summary>
        private static readonly (RegisterCodeEnum Code, string Prefix, Type Type, int Points)[] Registers =
        {
            (RegisterCodeEnum.AuthControl, null, typeof(ushort), 1), (RegisterCodeEnum.Authorization, null, typeof(ushort), 16),
            (RegisterCodeEnum.DeviceName, null, typeof(ushort), 8), (RegisterCodeEnum.FlowmeterTime, null, typeof(uint), 2),
            (RegisterCodeEnum.SystemMode, null, typeof(ushort), 1), (RegisterCodeEnum.Performance, "Mp1", typeof(ushort), 1),
            (RegisterCodeEnum.ShotPeriod, null, typeof(ushort), 1), (RegisterCodeEnum.RowAverage, null, typeof(ushort), 1),
            (RegisterCodeEnum.InstrumentReadingList, null, typeof(ushort), 1), (RegisterCodeEnum.Temperature, "Mp1", typeof(float), 2),
            (RegisterCodeEnum.Lenght, "Row1", typeof(float), 2),
            (RegisterCodeEnum.CrossTimeAB, "Row1", typeof(double), 4), (RegisterCodeEnum.CrossTimeBA, "Row1", typeof(double), 4),
            (RegisterCodeEnum.CrossTimeHwDelayAB, "Row1", typeof(float), 2), (RegisterCodeEnum.CrossTimeHwDelayBA, "Row1", typeof(float), 2),
            (RegisterCodeEnum.Pitot_Calibration_Actual_Temperature, "Mp1", typeof(float), 2),
            (RegisterCodeEnum.Pitot_Calibration_Actual_GasFlowVelocity, "Mp1", typeof(float), 2),
            (RegisterCodeEnum.Pitot_ProbeFactor, null, typeof(float), 2), (RegisterCodeEnum.Pitot_Correction, null, typeof(float), 2),
            (RegisterCodeEnum.Pitot_Calibration_PressureW, "Mp1", typeof(float), 2), (RegisterCodeEnum.Pitot_Calibration_Apply, null, typeof(double), 4),
            (RegisterCodeEnum.PROJ_PERP_AVG_VOL_REGISTER, null, typeof(float), 2), (RegisterCodeEnum.PROJ_NUM_REGISTER, null, typeof(ushort), 1),
            (RegisterCodeEnum.PROJ_WHEEL_STEP_REGISTER, null, typeof(float), 2),
            (RegisterCodeEnum.PROJ_WHEEL_STEP_SUOG_REGISTER, "Row1", typeof(float), 2), (RegisterCodeEnum.PROJ_WHEEL_STEP_SUOG_REGISTER, "Row2", typeof(float), 2),
            (RegisterCodeEnum.PROJ_ANGLE_REGISTER, "Row1", typeof(float), 2), (RegisterCodeEnum.PROJ_ANGLE_REGISTER, "Row2", typeof(float), 2),
            (RegisterCodeEnum.VeryLowTemperatureUpperLimit, "Row1", typeof(float), 2), (RegisterCodeEnum.LowTemperatureUpperLimit, "Row1", typeof(float), 2),
            (RegisterCodeEnum.HighTemperatureUpperLimit, "Row1", typeof(float), 2), (RegisterCodeEnum.VeryHighTemperatureUpperLimit, "Row1", typeof(float), 2),
        };

        /// <summary>
        /// Maps a CLR type to a register type id. Ids 3 and 5 are added below; ids 1 and 2 are not
        /// added by this constructor.
        /// </summary>
        private static readonly Dictionary<Type, int> TypeIds = new Dictionary<Type, int> { { typeof(ushort), 1 }, { typeof(uint), 2 }, { typeof(float), 3 }, { typeof(double), 5 } };

        /// <summary>
        /// Builds a larger map than CalibrationModulesFixture. It adds device groups, four meter
        /// types on the same firmware, a service user and the profiles below, then sets the
        /// starting values some tests depend on.
        /// </summary>
        public CalibrationBenchFixture()
        {
            Modbus = new ModbusDeviceFixture();
            // Writes 1200 into the two registers from address 0.
            Modbus.Device.SetHoldingRegisters(0, 1200, 1200);
            using (var db = new SqliteDataAccessService())
            {
                foreach (var group in new[] { DeviceGroupEnum.LiquidUltraSonic, DeviceGroupEnum.LiquidCoriolis, DeviceGroupEnum.GasPitot })
                    db.DeviceGroups.Add(new DeviceGroupEntity { Id = (int)group, Code = group.ToString(), Name = group.ToString(), NameEn = group.ToString() });
                // The firmware of ModbusDeviceFixture. Linking each new type to it lets every type
                // connect to the same device with the same register map.
                var firmWare = db.FirmWares.Find(ModbusDeviceFixture.FirmWareId);
                foreach (var (type, group) in new[] { (DeviceTypeEnum.RENTERA900, DeviceGroupEnum.GasUltraSonic), (DeviceTypeEnum.UZS_1M, DeviceGroupEnum.LiquidUltraSonic),
                    (DeviceTypeEnum.GasPitot01, DeviceGroupEnum.GasPitot), (DeviceTypeEnum.RuMASS_S50, DeviceGroupEnum.LiquidCoriolis) })
                    db.DeviceTypes.Add(new DeviceTypeEntity
                    {
                        Id = (int)type, Code = type.ToString(), Name = type.ToString(), NameEn = type.ToString(), Description = type.ToString(), DescriptionEn = type.ToString(),
                        DeviceGroupId = (int)group, Priority = 3, DeviceType = BitConverter.GetBytes((int)type), FirmWares = new List<FirmWareEntity> { firmWare }
                    });
                db.Users.Add(new UserEntity { Id = ServiceUser, Name = "Сервис", NameEn = "Service", Login = UsersEnum.Service.ToString(), CodeOnDevice = 9, Order = 3 });
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 3, Code = typeof(float).FullName });
                db.RegisterTypes.Add(new RegisterTypeEntity { Id = 5, Code = typeof(double).FullName });
                // Seeded with three codes so the loop adds no RegisterCodeEntity for them.
                // HashSet.Add also returns false for the second Row2 entry of a code, so each code
                // is added once.
                var codes = new HashSet<RegisterCodeEnum> { RegisterCodeEnum.DeviceType, RegisterCodeEnum.SerialNumber, RegisterCodeEnum.FirmwareVersion };
                ushort address = 700;
                // Profile ids start at 3700, away from the 3600 block of the other fixture. The
                // service user's permissions use the profile id plus 1000.
                int id = 3700;
                foreach (var (code, prefix, type, points) in Registers)
                {
                    if (codes.Add(code))
                        db.RegisterCodes.Add(new RegisterCodeEntity { Id = (int)code, Code = code.ToString() });
                    // The name joins code and prefix: "LenghtRow1" for a prefixed code, or just
                    // "ShotPeriod" when the prefix is null.
                    db.RegisterProfiles.Add(new RegisterProfileEntity
                    {
                        Id = id, FirmWareId = ModbusDeviceFixture.FirmWareId, RegisterTypeId = TypeIds[type], RegisterCategoryId = 1,
                        Name = code + prefix, Address = address, NumberOfPoint = points, RegisterCodeId = (int)code, RegisterCodePrefix = prefix,
                        // The lowest temperature band starts at the boundary register's minimum.
                        MinValue = code == RegisterCodeEnum.VeryLowTemperatureUpperLimit ? BitConverter.GetBytes(-50f) : null,
                        Permissions = new List<PermissionProfileEntity>
                        {
                            new PermissionProfileEntity { Id = id, UserId = SqliteDatabaseFixture.Operator, Read = true, Write = true },
                            new PermissionProfileEntity { Id = id + 1000, UserId = ServiceUser, Read = true, Write = true },
                        }
                    });
                    // Zeroes the new registers, so any value a test does not set reads as zero.
                    Modbus.Device.SetHoldingRegisters(address, new ushort[points]);
                    // Keyed by code and prefix. Unprefixed codes use null as the prefix, which is
                    // what the Get helpers default to.
                    Addresses[(code, prefix)] = address;
                    address += (ushort)points;
                    id++;
                }
                db.SaveChanges();
            }
            // Starting values that other tests check against. The restore test expects ShotPeriod
            // back at 10, and the refused RowAverage write must leave it at 1.
            Set(RegisterCodeEnum.ShotPeriod, null, (ushort)10);
            Set(RegisterCodeEnum.RowAverage, null, (ushort)1);
            Set(RegisterCodeEnum.Performance, "Mp1", (ushort)100);
            // The name the meter is stored under when it is first connected.
            Modbus.Device.SetHoldingRegisters(Addresses[(RegisterCodeEnum.DeviceName, null)], System.Text.Encoding.ASCII.GetBytes(DeviceName).Convert());
        }

        /// <summary>
        /// Short enough for the eight DeviceName registers. The registers it does not fill stay
        /// zero from the loop's zeroing.
        /// </summary>
        public const string DeviceName = "RuMASS";

        public ModbusDeviceFixture Modbus { get; }

        public Dictionary<(RegisterCodeEnum, string), ushort> Addresses { get; } = new Dictionary<(RegisterCodeEnum, string), ushort>();

        /// <summary>
        /// The overload is chosen by the argument's static type, which is why tests write
        /// (ushort)5, 1000d or -10f. One register takes a ushort, two take the 4 bytes of a float,
        /// four take the 8 bytes of a double.
        /// </summary>
        public void Set(RegisterCodeEnum code, string prefix, ushort value) => Modbus.Device.SetHoldingRegisters(Addresses[(code, prefix)], value);

        public void Set(RegisterCodeEnum code, string prefix, float value) => Modbus.Device.SetHoldingRegisters(Addresses[(code, prefix)], BitConverter.GetBytes(value).Convert());

        public void Set(RegisterCodeEnum code, string prefix, double value) => Modbus.Device.SetHoldingRegisters(Addresses[(code, prefix)], BitConverter.GetBytes(value).Convert());

        public ushort Get(RegisterCodeEnum code, string prefix = null) => Modbus.Device.GetHoldingRegisters(Addresses[(code, prefix)], 1)[0];

        public float GetFloat(RegisterCodeEnum code, string prefix = null) => Modbus.Device.GetHoldingRegisters(Addresses[(code, prefix)], 2).Convert().Convert<float>();

        /// <summary>
        /// Reads four registers, the eight bytes of a double.
        /// </summary>
        public double GetDouble(RegisterCodeEnum code, string prefix = null) => Modbus.Device.GetHoldingRegisters(Addresses[(code, prefix)], 4).Convert().Convert<double>();

        public void Dispose() => Modbus.Dispose();
    }

    /// <summary>
    /// The bench calibration (Modules.Calibration) over the services as App registers them, connected to the device
    /// stand-in as each meter type. The gas ultrasonic calibration view model and its result view
    /// model hold a WPF Visibility, which Mono lacks: the gas ultrasonic bench runs through the
    /// settings and path crossing models that view model builds, the way it builds them.
    /// </summary>
    [Collection(nameof(DeviceSettingsCollection))]
    public class CalibrationBenchTests : IClassFixture<CalibrationBenchFixture>, IDisposable
    {
        private const string Row1 = "Row1";
        private readonly CalibrationBenchFixture _fixture;
        private readonly IUnityContainer _container;

        /// <summary>
        /// Differs from the other class in one step: it also registers UnitsService as the
        /// singleton IUnitsService, which the units test changes and which Dispose disposes.
        /// </summary>
        public CalibrationBenchTests(CalibrationBenchFixture fixture)
        {
            _fixture = fixture;
            Thread.CurrentPrincipal = fixture.Modbus.Principal;
            _container = ConnectingModulesTests.AppContainer();
            _container.RegisterInstance(new Common.Extensions.UnityContainerExtension(_container));
            _container.RegisterSingleton<IUnitsService, UnitsService>();
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocatorAdapter(_container));
            ForgetModbusOfRegisterExtensions();
        }

        private static void ForgetModbusOfRegisterExtensions() =>
            typeof(ModbusEx).GetField("_ModbusService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

        /// <summary>
        /// Resolved from the container on each use rather than cached in a field.
        /// </summary>
        private IModbus Modbus => _container.Resolve<IModbus>();

        /// <summary>
        /// A snapshot list of the message texts. Each read resolves the service again and copies
        /// its current messages.
        /// </summary>
        private IEnumerable<string> Messages => _container.Resolve<INotificationService>().Messages.Select(e => e.Message).ToList();

        /// <summary>
        /// The user defaults to the operator. The pitot tests pass the service user instead.
        /// </summary>
        private async Task ConnectAsync(DeviceTypeEnum type, int user = SqliteDatabaseFixture.Operator)
        {
            var sqlite = _fixture.Modbus.Database.Service;
            var deviceType = sqlite.DeviceTypes.GetAll().Single(a => a.Code == type);
            var identity = new Services.Modbus.Models.IdentityModel(sqlite.Users.Get(user), "secret");
            var state = await Modbus.ConnectDeviceAsync(_fixture.Modbus.Setting(), CancellationToken.None, deviceType, _ => identity);
            Assert.True(state.Result, state.InnerException?.Message);
        }

        private static async Task Until(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
                await Task.Delay(50);
        }

        /// <summary>
        /// Disposes the units service before the Modbus service, then clears the static field as
        /// the constructor does.
        /// </summary>
        public void Dispose()
        {
            var modbus = Modbus;
            try
            {
                if (modbus.IsConnected)
                    modbus.DisconnectDeviceAsync().Wait();
            }
            catch (AggregateException e) when (e.InnerException is MissingMethodException)
            {
                // The diagnostic service answers the disconnect through Dispatcher.Invoke(Action),
                // which Mono's WindowsBase lacks; the link is closed by then.
            }
            _container.Resolve<IUnitsService>().Dispose();
            modbus.Dispose();
            ForgetModbusOfRegisterExtensions();
        }

        /// <summary>
        /// The smallest path the sensor model accepts: path 1, whose code "Row1" matches the prefix
        /// of the Row1 registers.
        /// </summary>
        private sealed class PathOne : Services.Modbus.MeasuringPoints.IPath
        {
            public string Code => Row1;
            public ushort Number => 1;
            public string Name => Row1;
        }

        [Fact]
        public async Task ExtendedSensorSetup_RefusedBoundaryWrite_FailsTheSave()
        {
            // Ascending band limits, -10, -5, -2 and 0, set before connecting so the model loads
            // them.
            _fixture.Set(RegisterCodeEnum.VeryLowTemperatureUpperLimit, Row1, -10f);
            _fixture.Set(RegisterCodeEnum.LowTemperatureUpperLimit, Row1, -5f);
            _fixture.Set(RegisterCodeEnum.HighTemperatureUpperLimit, Row1, -2f);
            _fixture.Set(RegisterCodeEnum.VeryHighTemperatureUpperLimit, Row1, 0f);
            // The refusal is set before connecting, so the first write to this register fails. No
            // other case writes this register, so the refusal is not removed.
            _fixture.Modbus.Device.RefuseWrites(_fixture.Addresses[(RegisterCodeEnum.VeryLowTemperatureUpperLimit, Row1)], 0x16);
            await ConnectAsync(DeviceTypeEnum.RENTERA900);
            var sensor = new Modules.PathDiagnostics.Models.ExtTempRange.ExtendedSensorSetupModel(Modbus, new PathOne());
            try
            {
                // The first band is selected: its upper limit is the refused boundary register.
                sensor.UpperLimit.Value = -20f;

                // -20 lies above the -50 minimum that the fixture gave this register, so the value
                // passes the model's range. Only the device's refusal can make the save fail.
                Assert.ThrowsAny<Exception>(() => sensor.Save());
                // The register still holds -10, so the failed save changed nothing on the device.
                Assert.Equal(-10f, _fixture.GetFloat(RegisterCodeEnum.VeryLowTemperatureUpperLimit, Row1));
            }
            finally
            {
                sensor.Dispose();
            }
        }

        [Fact]
        public async Task LiquidUltraSonicBench_SavedSettingsAndRun_WritesThePathDelaysToTheDevice()
        {
            // The device starts in operating mode. Resolving the view model must switch it to
            // maintenance, and disposing it must switch it back.
            _fixture.Set(RegisterCodeEnum.SystemMode, null, (ushort)OperationModeEnum.Operating);
            _fixture.Set(RegisterCodeEnum.CrossTimeAB, Row1, 1000d);
            _fixture.Set(RegisterCodeEnum.CrossTimeBA, Row1, 1010d);
            await ConnectAsync(DeviceTypeEnum.UZS_1M);
            var viewModel = _container.Resolve<LiquidUltraSonic.CalibrationViewModel>();
            try
            {
                Assert.Equal((ushort)OperationModeEnum.Maintenance, _fixture.Get(RegisterCodeEnum.SystemMode));
                var settings = viewModel.DeviceSetting;
                // The settings load asynchronously. RowAverageW stays null until they have
                // arrived.
                await Until(() => settings.RowAverageW != null);
                settings.ShotPeriodW.Value = (ushort)5;
                settings.PathLengthItems[0].LenghtW.Value = 0.2f;
                settings.SaveToDeviceCommand.Execute();
                await Until(() => settings.HasSaved);
                Assert.Equal((ushort)5, _fixture.Get(RegisterCodeEnum.ShotPeriod));
                Assert.Equal(0.2f, _fixture.GetFloat(RegisterCodeEnum.Lenght, Row1));

                settings.StartCalibrationCommand.Execute();
                await Until(() => viewModel.ShowResult);
                // The same arithmetic as the model, on the float value of 0.2 widened to double.
                // At a speed of 1500 it gives 1e6 × 0.2 / 1500 ≈ 133.33, so the AB delay is about
                // 866.67.
                var expectedTime = 1e6 * (double)0.2f / viewModel.SpeedSound;
                // Compared to 6 decimal places, so tiny floating point differences do not fail the
                // check.
                Assert.Equal(1000 - expectedTime, viewModel.PathCrossItems[0].TimeHwDelayAB, 6);

                viewModel.AcceptCommand.Execute();
                await Until(() => Messages.Contains(CalibrationResources.CalculatedTimeSavedSuccessfully));
                // The delay registers are floats, so the expected double is narrowed before the
                // comparison. BA uses the cross time of 1010 in the same way.
                Assert.Equal((float)(1000 - expectedTime), _fixture.GetFloat(RegisterCodeEnum.CrossTimeHwDelayAB, Row1));
                Assert.Equal((float)(1010 - expectedTime), _fixture.GetFloat(RegisterCodeEnum.CrossTimeHwDelayBA, Row1));
            }
            finally
            {
                viewModel.Dispose();
            }
            // Checked after Dispose: disposing the view model is what puts operating mode back.
            Assert.Equal((ushort)OperationModeEnum.Operating, _fixture.Get(RegisterCodeEnum.SystemMode));
        }

        [Fact]
        public async Task GasUltraSonicBench_PathCrossing_ZeroesTheDelaysThenWritesTheMeasuredOnes()
        {
            // The delays start at 7 and 8, so the zeroed values after SaveToDevice can be told
            // apart from the starting ones.
            _fixture.Set(RegisterCodeEnum.Lenght, Row1, 0.5f);
            _fixture.Set(RegisterCodeEnum.CrossTimeHwDelayAB, Row1, 7f);
            _fixture.Set(RegisterCodeEnum.CrossTimeHwDelayBA, Row1, 8f);
            // The asserts below imply that the model's time for length 0.5 at speed 400 is 1.25e6.
            // The delays left over are then exactly 30 and 40, which float holds without error.
            _fixture.Set(RegisterCodeEnum.CrossTimeAB, Row1, 1.25e6 + 30);
            _fixture.Set(RegisterCodeEnum.CrossTimeBA, Row1, 1.25e6 + 40);
            await ConnectAsync(DeviceTypeEnum.RENTERA900);
            // The token from Pause is passed to every model here and given back to Resume in
            // finally.
            var blocking = Modbus.Pause();
            // Built directly with the container and the token, and not resolved, so the test gets
            // the settings and path models that the calibration view model would build.
            var settings = new GasUltraSonic.DeviceSettingsViewModel(_container, blocking);
            try
            {
                var crossing = new PathCrossingModel(Modbus, settings.PathLengthItemsModel[0], blocking);
                // Saving the crossing settings zeroes the hardware delays. The next line checks
                // AB.
                await crossing.SaveToDevice();
                Assert.Equal(0f, _fixture.GetFloat(RegisterCodeEnum.CrossTimeHwDelayAB, Row1));

                crossing.StartCalibration();
                // CalibrationProcess is retried until it stops throwing, which happens once the
                // measured cross times are available.
                await Until(() => { try { crossing.CalibrationProcess(); return true; } catch { return false; } });
                // Works out the result at a speed of 400, which with length 0.5 yields the 1.25e6
                // time described above.
                crossing.CalculateResult(400);
                Assert.True(crossing.AcceptCalibration());
                Assert.Equal(30f, _fixture.GetFloat(RegisterCodeEnum.CrossTimeHwDelayAB, Row1));
                Assert.Equal(40f, _fixture.GetFloat(RegisterCodeEnum.CrossTimeHwDelayBA, Row1));
            }
            finally
            {
                // Resumed before the settings are disposed, in finally, so a failing assertion
                // does not leave the service paused.
                Modbus.Resume(blocking);
                settings.Dispose();
            }
        }

        [Fact]
        public async Task DeviceSettingsForCalibration_Saved_WaitForPerformanceAndAreRestoredOnLeaving()
        {
            _fixture.Set(RegisterCodeEnum.Lenght, Row1, 0.5f);
            await ConnectAsync(DeviceTypeEnum.RENTERA900);
            var blocking = Modbus.Pause();
            var settings = new GasUltraSonic.DeviceSettingsViewModel(_container, blocking);
            try
            {
                var run = new List<SaveToDeviceEventArgs>();
                // Collects every event raised by the save. Exactly one, SaveToDeviceRun, is
                // expected.
                settings.SaveToDeviceEventHandler += (sender, e) => run.Add(e);
                // Validation is normally set from the view. It is forced true so the save command
                // runs.
                settings.IsValid = true;
                settings.ShotPeriod = 4;
                settings.PathLengthItemsModel[0].RowLenght = 0.3f;
                // Part of the saved settings. The test only checks that the save with it still
                // ends in HasSaved.
                settings.WaitForPerformance = 90;
                settings.SaveToDeviceCommand.Execute();

                await Until(() => settings.HasSaved);
                // A completed save enables the start of calibration.
                Assert.True(settings.StartCalibrationCommand.CanExecute());
                Assert.Equal(SaveToDeviceEventArgs.SaveToDeviceRun, Assert.Single(run));
                Assert.Equal((ushort)4, _fixture.Get(RegisterCodeEnum.ShotPeriod));
                Assert.Equal(0.3f, _fixture.GetFloat(RegisterCodeEnum.Lenght, Row1));
            }
            finally
            {
                Modbus.Resume(blocking);
                settings.Dispose();
            }
            // Checked after Dispose. Leaving the settings restores the values present before:
            // ShotPeriod 10 from the fixture and length 0.5 from the start of this test.
            Assert.Equal((ushort)10, _fixture.Get(RegisterCodeEnum.ShotPeriod));
            Assert.Equal(0.5f, _fixture.GetFloat(RegisterCodeEnum.Lenght, Row1));
        }

        [Fact]
        public async Task DeviceSettingsForCalibration_RowAverageRefused_ReportsTheErrorAndStaysUnsaved()
        {
            // RowAverage refuses writes, so the save fails partway. The refusal stays on the
            // device, as the comment in the length test notes.
            _fixture.Modbus.Device.RefuseWrites(_fixture.Addresses[(RegisterCodeEnum.RowAverage, null)], 0x16);
            await ConnectAsync(DeviceTypeEnum.RENTERA900);
            var blocking = Modbus.Pause();
            var settings = new GasUltraSonic.DeviceSettingsViewModel(_container, blocking);
            try
            {
                settings.IsValid = true;
                settings.RowAverage = 3;
                settings.SaveToDeviceCommand.Execute();

                // Waits for any message, then requires that there is one, that HasSaved is still
                // false, and that the register kept the fixture's value of 1.
                await Until(() => _container.Resolve<INotificationService>().Messages.Any());
                Assert.NotEmpty(Messages);
                Assert.False(settings.HasSaved);
                Assert.Equal((ushort)1, _fixture.Get(RegisterCodeEnum.RowAverage));
            }
            finally
            {
                Modbus.Resume(blocking);
                settings.Dispose();
            }
        }

        [Fact]
        public async Task DeviceSettingsForCalibration_LengthRefused_IsLoggedAndNotRethrown()
        {
            // The address is taken first so that finally can remove the refusal even if a later
            // step throws.
            var address = _fixture.Addresses[(RegisterCodeEnum.Lenght, Row1)];
            await ConnectAsync(DeviceTypeEnum.RENTERA900);
            var blocking = Modbus.Pause();
            var settings = new GasUltraSonic.DeviceSettingsViewModel(_container, blocking);
            var context = new AsyncVoidContext();
            var previous = SynchronizationContext.Current;
            // The refusal is set after connecting and building the settings, so only the length
            // write of this case is refused.
            _fixture.Modbus.Device.RefuseWrites(address, 0x16);
            try
            {
                settings.PathLengthItemsModel[0].RowLenght = 0.3f;
                // The context is current only while SaveToDeviceExecute starts. The async void
                // method captures it, reports start and end to it and posts any exception it lets
                // out. The test's own awaits do not run on it.
                SynchronizationContext.SetSynchronizationContext(context);
                settings.PathLengthItemsModel[0].SaveToDeviceExecute();
                SynchronizationContext.SetSynchronizationContext(previous);

                // Ended becomes true only when the async void method completes. An empty Errors
                // list then shows the refusal was handled inside and not rethrown.
                await Until(() => context.Ended);
                Assert.True(context.Ended);
                Assert.Empty(context.Errors);
            }
            finally
            {
                // Set again in finally, in case SaveToDeviceExecute threw before the earlier
                // restore.
                SynchronizationContext.SetSynchronizationContext(previous);
                // The stand-in keeps a refusal for good; the other cases write this register.
                ((Dictionary<int, byte>)typeof(DeviceStandIn.FlowmeterStandIn).GetField("_refusedWrites", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(_fixture.Modbus.Device)).Remove(address);
                Modbus.Resume(blocking);
                settings.Dispose();
            }
        }

        /// <summary>
        /// Runs posted work at once and keeps what it throws: an exception an async void method
        /// lets out is posted to the context it started on, as the dispatcher would raise it.
        /// </summary>
        private sealed class AsyncVoidContext : SynchronizationContext
        {
            /// <summary>
            /// Locked on write, because a posted callback can run on a thread pool thread while
            /// another one runs.
            /// </summary>
            public List<Exception> Errors { get; } = new List<Exception>();

            public bool Ended { get; private set; }

            /// <summary>
            /// Runs the callback on the calling thread instead of queueing it. A throw from it is
            /// stored instead of ending the process.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                try { d(state); }
                catch (Exception e) { lock (Errors) Errors.Add(e); }
            }

            /// <summary>
            /// Async void methods call OperationCompleted when they end, whether they succeed or
            /// fail.
            /// </summary>
            public override void OperationCompleted() => Ended = true;
        }

        [Fact]
        public async Task ChangePassword_GasUltraSonic_WritesTheLoginLayoutOfTwentyAndTwelveBytes()
        {
            await ConnectAsync(DeviceTypeEnum.RENTERA900);

            Assert.True(Modbus.AuthService.ChangePassword("operator", "abcdefghijkl"));

            // 8 login bytes padded with 12 zero bytes make the 20-byte login field, then 12
            // password bytes follow. That is 32 bytes, the 16 Authorization registers.
            var expected = ModbusConverter.Encoding.GetBytes("operator").Concat(new byte[12])
                .Concat(ModbusConverter.Encoding.GetBytes("abcdefghijkl")).ToArray();
            var written = _fixture.Modbus.Device.GetHoldingRegisters(_fixture.Addresses[(RegisterCodeEnum.Authorization, null)], 16).Convert();
            Assert.Equal(expected, written);
        }

        [Fact]
        public async Task SoundSpeedCalculator_Type1200_ComputesThroughMetrologyAndWritesTheProjections()
        {
            _fixture.Set(RegisterCodeEnum.PROJ_PERP_AVG_VOL_REGISTER, null, 686f);
            _fixture.Set(RegisterCodeEnum.PROJ_NUM_REGISTER, null, (ushort)3);
            _fixture.Set(RegisterCodeEnum.PROJ_WHEEL_STEP_REGISTER, null, 2f);
            await ConnectAsync(DeviceTypeEnum.RENTERA900);
            var blocking = Modbus.Pause();
            var calculator = new GasUltraSonic.SoundSpeedCalculatorViewModel(_container, blocking);
            try
            {
                calculator.MethodSelected = calculator.MethodItems.Single(e => e is Modules.Calibration.Infrastructure.SoundSpeedAirMethod);
                calculator.CalculateCommand.Execute();

                // The expected speed uses the same Metrology call and arguments as the air method,
                // so the comparison can be exact.
                var speed = (float)Metrology.Calculate.SoundSpeedForGas(20, 1.01325f, 30);
                Assert.Equal(speed, calculator.CalculatedSpeedSound);
                // The angle is the asin of speed over the projection of 686. For a speed of 343
                // the ratio is 0.5, the angle about 0.5236, and the wheel step 8 / cos(0.5236) ≈
                // 9.238.
                var alpha = (float)Math.Asin((double)speed / 686f);
                Assert.Equal(alpha, _fixture.GetFloat(RegisterCodeEnum.PROJ_ANGLE_REGISTER, "Row2"));
                Assert.Equal((float)(4 * 2f / Math.Cos(alpha)), _fixture.GetFloat(RegisterCodeEnum.PROJ_WHEEL_STEP_SUOG_REGISTER, Row1));
            }
            finally
            {
                Modbus.Resume(blocking);
            }
        }

        [Fact]
        public async Task SoundSpeedCalculator_SpeedAboveTheProjection_WritesNoNaN()
        {
            _fixture.Set(RegisterCodeEnum.PROJ_PERP_AVG_VOL_REGISTER, null, 100f);
            _fixture.Set(RegisterCodeEnum.PROJ_NUM_REGISTER, null, (ushort)3);
            _fixture.Set(RegisterCodeEnum.PROJ_WHEEL_STEP_REGISTER, null, 2f);
            // Non-zero starting values, so any overwrite, by NaN or otherwise, would change what
            // is read back.
            _fixture.Set(RegisterCodeEnum.PROJ_ANGLE_REGISTER, "Row2", 0.5f);
            _fixture.Set(RegisterCodeEnum.PROJ_WHEEL_STEP_SUOG_REGISTER, Row1, 9f);
            await ConnectAsync(DeviceTypeEnum.RENTERA900);
            var blocking = Modbus.Pause();
            var calculator = new GasUltraSonic.SoundSpeedCalculatorViewModel(_container, blocking);
            try
            {
                // About 349 m/s over a projection of 100: Asin has no angle for that ratio.
                calculator.MethodSelected = calculator.MethodItems.Single(e => e is Modules.Calibration.Infrastructure.SoundSpeedAirMethod);
                calculator.CalculateCommand.Execute();

                // Both registers keep the values set above: when asin has no result, nothing is
                // written.
                Assert.Equal(0.5f, _fixture.GetFloat(RegisterCodeEnum.PROJ_ANGLE_REGISTER, "Row2"));
                Assert.Equal(9f, _fixture.GetFloat(RegisterCodeEnum.PROJ_WHEEL_STEP_SUOG_REGISTER, Row1));
            }
            finally
            {
                Modbus.Resume(blocking);
            }
        }

        [Fact]
        public async Task SoundSpeedCalculator_LiquidTemperatureOutOfRange_KeepsTheLastSpeed()
        {
            // Temperature in Celsius in the device (firmware default), kelvin chosen on the units page.
            const int temperature = (int)UnitsEnum.Temperature;
            // Adds temperature units: Celsius is the firmware default, and the custom mode chooses
            // kelvin, so the calculator takes kelvin while the device works in Celsius.
            using (var data = new SqliteDataAccessService())
            {
                data.Units.Add(new UnitsEntity { Id = temperature, Code = nameof(UnitsEnum.Temperature), Name = "Температура", NameEn = "Temperature" });
                data.UnitsValues.Add(new UnitsValueEntity { Id = UnitsValues.Temperature.Celsius, UnitsId = temperature, Code = "C", Name = "Celsius", NameEn = "Celsius", Caption = "°C", CaptionEn = "°C" });
                data.UnitsValues.Add(new UnitsValueEntity { Id = UnitsValues.Temperature.Kelvin, UnitsId = temperature, Code = "K", Name = "Kelvin", NameEn = "Kelvin", Caption = "K", CaptionEn = "K" });
                data.UnitsModes.Add(new UnitsModeEntity { Id = temperature, UnitsId = temperature, Mode = (int)UnitsModeEnum.CustomSettings, UnitsValueId = UnitsValues.Temperature.Kelvin });
                data.UnitsDefaults.Add(new UnitsDefaultEntity { Id = temperature, UnitsId = temperature, UnitsValueId = UnitsValues.Temperature.Celsius, FirmWareId = ModbusDeviceFixture.FirmWareId });
                data.SaveChanges();
            }
            await ConnectAsync(DeviceTypeEnum.UZS_1M);
            // The units service builds its converters on connecting inside Dispatcher.Invoke(Action),
            // which Mono lacks; the test does the same steps without it.
            var units = _container.Resolve<IUnitsService>();
            const System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // Loads the firmware's default units and builds the converter through private members,
            // the steps the units service does on connecting.
            typeof(UnitsService).GetProperty("UnitsDefaults", hidden).SetValue(units, _fixture.Modbus.Database.Service.UnitsDefaults.GetAllByFirmWareId(ModbusDeviceFixture.FirmWareId));
            typeof(UnitsService).GetField("_UnitsConverter", hidden).SetValue(units, typeof(UnitsService).GetMethod("CreateUnitsConverter", hidden).Invoke(units, null));
            using (var viewModel = _container.Resolve<LiquidUltraSonic.CalibrationViewModel>())
            {
                var calculator = viewModel.CalculatorSpeedSound;
                // The speed is read once the settings have loaded. Until then SpeedSound may not
                // hold the 20 °C value.
                await Until(() => viewModel.DeviceSetting.RowAverageW != null);
                Assert.Equal((float)Metrology.Calculate.SoundSpeedForWater(20), viewModel.SpeedSound);

                // 30 °C, entered in kelvin.
                calculator.Temperature.Value = 303.15;
                // The view's range rule marks a temperature outside 0..100 °C invalid.
                calculator.Temperature.IsValid = false;
                calculator.CalculateCommand.Execute();
                // An invalid temperature does not calculate. The speed stays at the 20 °C value.
                Assert.Equal((float)Metrology.Calculate.SoundSpeedForWater(20), calculator.CalculateSpeedSound);

                calculator.Temperature.IsValid = true;
                calculator.CalculateCommand.Execute();
                // 303.15 K minus 273.15 is 30 °C, so once the value is valid the speed becomes the
                // one for water at 30 °C.
                Assert.Equal((float)Metrology.Calculate.SoundSpeedForWater(30), viewModel.SpeedSound);
            }
        }

        [Fact]
        public async Task GasPitotBench_ServiceMode_AppliesTheMeasuredPressure()
        {
            // Maintenance mode and the service user are both set up, so the apply is allowed.
            _fixture.Set(RegisterCodeEnum.SystemMode, null, (ushort)OperationModeEnum.Maintenance);
            _fixture.Set(RegisterCodeEnum.Pitot_ProbeFactor, null, 0.75f);
            _fixture.Set(RegisterCodeEnum.Pitot_Calibration_PressureW, "Mp1", 2.5f);
            _fixture.Set(RegisterCodeEnum.Pitot_Calibration_Apply, null, 0d);
            await ConnectAsync(DeviceTypeEnum.GasPitot01, CalibrationBenchFixture.ServiceUser);
            using (var viewModel = _container.Resolve<GasPitot.CalibrationViewModel>())
            {
                // The zero differential pressure shown comes from the probe factor register set
                // above.
                Assert.Equal(0.75f, viewModel.Model.ZeroDifPressure);
                viewModel.StartCalibrationCommand.Execute();

                // 2.5 is exact in both float and double, so the float pressure written to the
                // double apply register compares equal.
                Assert.Equal(2.5, _fixture.GetDouble(RegisterCodeEnum.Pitot_Calibration_Apply));
                Assert.Contains(CalibrationResources.MessageSavedSuccessfully, Messages);
            }
        }

        [Fact]
        public async Task GasPitotBench_OperatingMode_RefusesTheApply()
        {
            // In operating mode the apply must be refused, even for the service user.
            _fixture.Set(RegisterCodeEnum.SystemMode, null, (ushort)OperationModeEnum.Operating);
            _fixture.Set(RegisterCodeEnum.Pitot_Calibration_PressureW, "Mp1", 2.5f);
            _fixture.Set(RegisterCodeEnum.Pitot_Calibration_Apply, null, 0d);
            await ConnectAsync(DeviceTypeEnum.GasPitot01, CalibrationBenchFixture.ServiceUser);
            using (var viewModel = _container.Resolve<GasPitot.CalibrationViewModel>())
            {
                viewModel.StartCalibrationCommand.Execute();

                // The apply register keeps its 0, and the invalid mode message is shown.
                Assert.Equal(0d, _fixture.GetDouble(RegisterCodeEnum.Pitot_Calibration_Apply));
                Assert.Contains(CalibrationResources.InvalidMode, Messages);
            }
        }

        [Fact]
        public async Task CoriolisMeter_IsStoredUnderTheNameItHolds()
        {
            // The meter is stored under the name held in its DeviceName registers.
            await ConnectAsync(DeviceTypeEnum.RuMASS_S50);

            Assert.Equal(CalibrationBenchFixture.DeviceName, Modbus.ConnectedDevice.Device.Name);
        }

        [Fact]
        public async Task CoriolisBench_RegisterMissingFromTheMap_ReportsItAndStartsNoRun()
        {
            await ConnectAsync(DeviceTypeEnum.RuMASS_S50);
            // Collects every busy indicator published. A run that started would publish at least
            // one.
            var shown = new List<IBusyIndicator>();
            _container.Resolve<IEventAggregator>().GetEvent<BusyIndicatorEvent>().Subscribe(shown.Add);
            using (var viewModel = _container.Resolve<LiquidCoriolis.CalibrationViewModel>())
            {
                viewModel.StartCalibrationCommand.Execute();

                // FlowRateMass has no profile in this fixture, so starting must name the missing
                // code in a message, show no busy indicator and leave the result null.
                Assert.Contains(Messages, e => e.Contains(RegisterCodeEnum.FlowRateMass.ToString()));
                Assert.Empty(shown);
                Assert.Null(viewModel.CalibrationResult);
            }
        }
    }
}
