/*
 * Builds a fresh encrypted SQLite database for each test class and checks SqliteAccessService
 * against it. The fixture constructor points |DataDirectory| at a new temporary directory, creates
 * the tables through the migrations and seeds reference rows, then resolves the service from a
 * Unity container. All tests in the class share that one database and service, so each test adds
 * its device under its own display serial number. Login swaps Thread.CurrentPrincipal, and the
 * register tests depend on which user is logged in. The collection definition stops these classes
 * running in parallel, and Dispose releases the service and container before deleting the
 * directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Identity;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.DataAccess.Sqlite;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations;
using Unity;
using Xunit;

namespace Telecom.Flowmeter.Tests
{
    /// <summary>
    /// A new encrypted database file in a temporary directory ("DefaultConnection" in App.config
    /// points at |DataDirectory|/Flowmeter.data), its tables created by the migrations of DataAccess.Sqlite.Migrations and a
    /// few reference rows; SqliteAccessService is built by a Unity container the way App registers it.
    /// The constructor points the process-wide |DataDirectory| at the new file.
    /// </summary>
    public sealed class SqliteDatabaseFixture : IDisposable
    {
        /// <summary>
        /// Seeded rows use fixed ids so tests can name them by constant. DeviceTypeId is also
        /// stored as the raw DeviceType bytes of the seeded type.
        /// </summary>
        public const int DeviceTypeId = 10;
        public const int FirmWareId = 20;
        /// <summary>
        /// User ids. Only Operator is linked to the device type and given permission rows on the
        /// register profiles.
        /// </summary>
        public const int Operator = 1;
        public const int Guest = 2;

        private readonly string _directory;
        private readonly UnityContainer _container;

        public SqliteDatabaseFixture()
        {
            var migration = new DataBaseMigration();
            // The GUID in "N" format is 32 hex digits with no dashes. Each fixture instance
            // therefore gets its own directory and file.
            _directory = Path.Combine(Path.GetTempPath(), "flowmeter-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_directory);
            // This must run before the first SqliteDataAccessService below. The |DataDirectory|
            // placeholder in the connection string is taken from this AppDomain value.
            AppDomain.CurrentDomain.SetData("DataDirectory", _directory);

            // The seeding context is disposed here. The service resolved afterwards opens its own
            // connections to the finished file.
            using (var db = new SqliteDataAccessService())
            {
                migration.CreateTables(db);
                Seed(db);
            }

            // These registrations follow App's: a logger instance plus the access service as a
            // singleton. Every Resolve, and so Service, then gives the one instance that Dispose
            // releases.
            _container = new UnityContainer();
            _container.RegisterInstance<ILogger>(LogManager.GetCurrentClassLogger());
            _container.RegisterSingleton<ISqliteAccessService, SqliteAccessService>();
            Service = _container.Resolve<ISqliteAccessService>();
        }

        public ISqliteAccessService Service { get; }

        /// <summary>
        /// This is the file name that the DefaultConnection path resolves to inside _directory.
        /// </summary>
        public string DataBaseFile => Path.Combine(_directory, "Flowmeter.data");

        /// <summary>
        /// Ids are set explicitly so foreign keys and the public constants match. DeviceType holds
        /// BitConverter.GetBytes((ushort)10), two bytes in machine order, which is {10, 0} on a
        /// little-endian machine.
        /// </summary>
        private static void Seed(SqliteDataAccessService db)
        {
            db.DeviceGroups.Add(new DeviceGroupEntity { Id = 1, Code = "Gas", Name = "Газ", NameEn = "Gas" });
            var deviceType = new DeviceTypeEntity
            {
                Id = DeviceTypeId, Code = "GasMeter", Name = "Счётчик", NameEn = "Gas meter", DeviceGroupId = 1,
                Priority = 1, DeviceType = BitConverter.GetBytes((ushort)DeviceTypeId)
            };
            db.DeviceTypes.Add(deviceType);
            // Firmware version 3 is linked to the seeded device type. The device tests read
            // Version 3 back through the device's FirmWare.
            db.FirmWares.Add(new FirmWareEntity { Id = FirmWareId, Version = 3, Name = "3.0", DeviceTypes = new List<DeviceTypeEntity> { deviceType } });
            // CodeOnDevice 7 comes back later as RawUser in the register log. The DeviceTypes link
            // makes this the only user that GetAllByDeviceTypeId returns.
            db.Users.Add(new UserEntity { Id = Operator, Name = "Оператор", NameEn = "Operator", Login = "operator", CodeOnDevice = 7, Order = 2, DeviceTypes = new List<DeviceTypeEntity> { deviceType } });
            // The guest has no device types and no permission rows, so register reads made as the
            // guest find nothing.
            db.Users.Add(new UserEntity { Id = Guest, Name = "Гость", NameEn = "Guest", Login = "guest", CodeOnDevice = 8, Order = 1 });
            db.EventDirections.Add(new EventDirectionEntity { Id = 1, Name = "In", Description = "Вход", DescriptionEn = "In" });
            db.EventSeverities.Add(new EventSeverityEntity { Id = 1, Name = "Error", Description = "Ошибка", DescriptionEn = "Error" });
            db.EventSources.Add(new EventSourceEntity { Id = 1, Name = "Device", Description = "Прибор", DescriptionEn = "Device" });
            // Code 42 is read back as MessageCode of event log entries, which all point at message
            // 1.
            db.EventMessages.Add(new EventMessageEntity { Id = 1, FirmWareId = FirmWareId, Code = 42, Name = "E42", Description = "Сбой", DescriptionEn = "Fault" });
            // The code is the CLR full type name of ushort. SavedDeviceIsReadBackWithItsRegisters
            // expects it to come back as RegisterSystemType typeof(ushort).
            db.RegisterTypes.Add(new RegisterTypeEntity { Id = 1, Code = typeof(ushort).FullName });
            db.RegisterCategories.Add(new RegisterCategoryEntity { Id = 1, Code = "HoldingRegister", Name = "HoldingRegister" });
            // Two register profiles of the firmware; only the operator may read them.
            foreach (var address in new[] { 100, 101 })
            {
                // Each profile's id equals its address, and its default value is the address as
                // ushort bytes. For example, address 101 stores
                // BitConverter.GetBytes((ushort)101), which GetByAddress(…, 101) must return.
                db.RegisterProfiles.Add(new RegisterProfileEntity
                {
                    Id = address, FirmWareId = FirmWareId, RegisterTypeId = 1, RegisterCategoryId = 1, Name = "R" + address,
                    Address = address, NumberOfPoint = 1, DefaultValue = BitConverter.GetBytes((ushort)address),
                    Permissions = new List<PermissionProfileEntity>
                    {
                        new PermissionProfileEntity { Id = address, UserId = Operator, Read = true, Write = true }
                    }
                });
            }
            // A single SaveChanges commits all the seeded rows together.
            db.SaveChanges();
        }

        /// <summary>
        /// The principal stays on the current thread until the next Login. Tests that never call
        /// Login run under whatever principal the thread already has.
        /// </summary>
        public UserModel Login(int userId)
        {
            var user = Service.Users.Get(userId);
            Thread.CurrentPrincipal = new CustomPrincipal { Identity = new CustomIdentity(user, null) };
            return user;
        }

        /// <summary>
        /// Fills the fields the service needs to accept a device, and returns the model from Add,
        /// whose Id later queries use. SerialNumber bytes are the same for every device. Only the
        /// display serial number tells devices apart for GetDeviceBySerialNumber.
        /// </summary>
        public DeviceModel AddDevice(string serialNumber)
        {
            return Service.Devices.Add(new DeviceModel
            {
                DeviceTypeId = DeviceTypeId, FirmWareId = FirmWareId, Name = "Meter " + serialNumber,
                DisplaySerialNumber = serialNumber, SerialNumber = new byte[] { 1, 2, 3 },
                ConnectionSetting = new byte[] { 4 }, Created = DateTimeOffset.Now
            });
        }

        /// <summary>
        /// The service is released before the container that built it. An IOException while
        /// deleting the directory is swallowed, so a file that is still locked leaves a stray
        /// directory rather than failing the run.
        /// </summary>
        public void Dispose()
        {
            Service.Dispose();
            _container.Dispose();
            try { Directory.Delete(_directory, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// The database file is found through the process-wide |DataDirectory|, so classes that set up
    /// their own database must not run at the same time.
    /// </summary>
    [CollectionDefinition(nameof(SqliteDatabaseCollection), DisableParallelization = true)]
    public class SqliteDatabaseCollection
    {
    }

    /// <summary>
    /// Joining this collection keeps the class from running alongside other classes that reset
    /// |DataDirectory|.
    /// </summary>
    [Collection(nameof(SqliteDatabaseCollection))]
    public class SqliteAccessServiceTests : IClassFixture<SqliteDatabaseFixture>
    {
        private readonly SqliteDatabaseFixture _db;

        public SqliteAccessServiceTests(SqliteDatabaseFixture db)
        {
            _db = db;
        }

        /// <summary>
        /// A plain SQLite file begins with the 15 ASCII bytes "SQLite format 3" followed by a zero
        /// byte. An encrypted file must not begin with them.
        /// </summary>
        [Fact]
        public void DatabaseFileIsEncrypted()
        {
            // The file written through SqliteDataContext (always with a password) is not plain SQLite.
            var header = File.ReadAllBytes(_db.DataBaseFile).Take(15).ToArray();
            Assert.NotEqual("SQLite format 3", System.Text.Encoding.ASCII.GetString(header));
        }

        [Fact]
        public void SavedDeviceIsReadBackWithItsRegisters()
        {
            _db.Login(SqliteDatabaseFixture.Operator);
            var service = _db.Service;
            var device = _db.AddDevice("A-1");
            // Clone copies firmware 20's profiles onto the device. The operator is logged in, so
            // the permission-filtered reads below see both registers.
            service.Registers.Clone(service.RegisterProfiles.GetAll(SqliteDatabaseFixture.FirmWareId), device);

            var read = service.Devices.GetDeviceBySerialNumber("A-1", SqliteDatabaseFixture.DeviceTypeId);
            Assert.Equal(device.Id, read.Id);
            Assert.Equal(SqliteDatabaseFixture.DeviceTypeId, read.DeviceType.Id);
            Assert.Equal(3, read.FirmWare.Version);

            var registers = service.Registers.GetAll(device.Id, SqliteDatabaseFixture.FirmWareId, null).ToList();
            // The registers come back in address order, 100 and then 101, from the two seeded
            // profiles.
            Assert.Equal(new[] { 100, 101 }, registers.Select(r => (int)r.Address));
            Assert.Equal(typeof(ushort), registers[0].RegisterSystemType);
            Assert.Equal(BitConverter.GetBytes((ushort)101), service.Registers.GetByAddress(device.Id, 101).DefaultValue);
        }

        [Fact]
        public void RegistersAreHiddenFromUserWithoutReadPermission()
        {
            _db.Login(SqliteDatabaseFixture.Operator);
            var service = _db.Service;
            var device = _db.AddDevice("B-1");
            service.Registers.Clone(service.RegisterProfiles.GetAll(SqliteDatabaseFixture.FirmWareId), device);

            // The registers were cloned under the operator. The guest has no permission rows, so
            // the list is empty and the lookup by address returns null.
            _db.Login(SqliteDatabaseFixture.Guest);
            Assert.Empty(service.Registers.GetAll(device.Id, SqliteDatabaseFixture.FirmWareId, null));
            Assert.Null(service.Registers.GetByAddress(device.Id, 100));
        }

        [Fact]
        public void DeviceUpdateAndDelete()
        {
            var service = _db.Service;
            var device = _db.AddDevice("C-1");
            device.Name = "Renamed";
            // Update and Delete report success as a bool, and this test does not depend on who is
            // logged in.
            Assert.True(service.Devices.Update(device));
            Assert.Equal("Renamed", service.Devices.Get(device.Id).Name);

            Assert.True(service.Devices.Delete(device));
            Assert.Null(service.Devices.Get(device.Id));
            // Deleting or updating a device that is not there reports false.
            Assert.False(service.Devices.Delete(device));
            Assert.False(service.Devices.Update(device));
        }

        [Fact]
        public void FirmwareUpgradeMovesDeviceAndItsRegistersToTheNewVersion()
        {
            _db.Login(SqliteDatabaseFixture.Operator);
            var service = _db.Service;
            // A separate context adds firmware id 21 (version 4) with one profile at address 200
            // and commits it before the upgrade.
            using (var db = new SqliteDataAccessService())
            {
                var deviceType = db.DeviceTypes.Find(SqliteDatabaseFixture.DeviceTypeId);
                db.FirmWares.Add(new FirmWareEntity { Id = 21, Version = 4, Name = "4.0", DeviceTypes = new List<DeviceTypeEntity> { deviceType } });
                db.RegisterProfiles.Add(new RegisterProfileEntity
                {
                    Id = 200, FirmWareId = 21, RegisterTypeId = 1, RegisterCategoryId = 1, Name = "R200", Address = 200, NumberOfPoint = 1,
                    DefaultValue = new byte[2],
                    Permissions = new List<PermissionProfileEntity> { new PermissionProfileEntity { Id = 200, UserId = SqliteDatabaseFixture.Operator, Read = true } }
                });
                db.SaveChanges();
            }
            var device = _db.AddDevice("U-1");
            service.Registers.Clone(service.RegisterProfiles.GetAll(SqliteDatabaseFixture.FirmWareId), device);

            // FirmwareUpgrade takes the target version number, 4, not the firmware id. Afterwards
            // the device's registers are listed under id 21 and hold only address 200.
            var upgraded = service.Devices.FirmwareUpgrade(device, 4);
            Assert.Equal(4, upgraded.FirmWare.Version);
            Assert.Equal(new[] { 200 }, service.Registers.GetAll(device.Id, 21, null).Select(r => (int)r.Address));
            // The old firmware stays for the other devices that run it.
            Assert.Equal(3, service.FirmWares.Get(SqliteDatabaseFixture.FirmWareId).Version);
        }

        [Fact]
        public void DeviceWithoutRequiredFieldsIsNotSaved()
        {
            // Only the type and firmware are set; Name, serial numbers, connection setting and
            // Created are left empty. Assert.Throws needs the exact type System.Exception, not a
            // subclass.
            var device = new DeviceModel { DeviceTypeId = SqliteDatabaseFixture.DeviceTypeId, FirmWareId = SqliteDatabaseFixture.FirmWareId };
            Assert.Throws<Exception>(() => _db.Service.Devices.Add(device));
        }

        [Fact]
        public void UsersOfDeviceTypeAreReadInTheirOrder()
        {
            var service = _db.Service;
            var users = service.Users.GetAllByDeviceTypeId(SqliteDatabaseFixture.DeviceTypeId).ToList();
            Assert.Equal(new[] { "operator" }, users.Select(u => u.Login));
            Assert.Equal(7, users[0].CodeOnDevice);

            Assert.Equal("guest", service.Users.Get(SqliteDatabaseFixture.Guest).Login);
            // An unknown id gives null rather than an exception.
            Assert.Null(service.Users.Get(99));
        }

        [Fact]
        public void RegisterLogIsSavedReadAndDeleted()
        {
            var user = _db.Login(SqliteDatabaseFixture.Operator);
            var service = _db.Service;
            var device = _db.AddDevice("D-1");
            var date = DateTimeOffset.Parse("2024-05-01 12:00:00");
            // Entries n = 1..3 all point at profile 100, with EntryRelativeNum n and NewValue {n,
            // 0}.
            var entries = Enumerable.Range(1, 3).Select(n => new LogRegisterModel
            {
                DeviceId = device.Id, UserId = user.Id, RegisterProfileId = 100, EntryMemoryIndex = (ushort)n,
                EntryRelativeNum = n, EntryDate = date.AddMinutes(n), Created = date,
                OldValue = new byte[] { 0, 0 }, NewValue = new byte[] { (byte)n, 0 }
            }).ToList();
            service.LogRegisters.AddRange(entries);

            var log = service.LogRegisters.GetAllByDeviceId(device.Id);
            // The log is read newest first. The last entry is n = 3, so its NewValue is {3, 0},
            // and its raw fields come from profile 100 and the operator's CodeOnDevice 7.
            Assert.Equal(new[] { 3, 2, 1 }, log.Select(e => e.EntryRelativeNum));
            Assert.Equal(100, log[0].RawAddress);
            Assert.Equal(7, log[0].RawUser);
            Assert.Equal(new byte[] { 3, 0 }, service.LogRegisters.GetLastEntryByDeviceId(device.Id).NewValue);

            service.LogRegisters.DeleteAllByDeviceId(device.Id);
            Assert.Empty(service.LogRegisters.GetAllByDeviceId(device.Id));
            Assert.Null(service.LogRegisters.GetLastEntryByDeviceId(device.Id));
        }

        [Fact]
        public void EventLogStoresEachDeviceEntryOnce()
        {
            var service = _db.Service;
            var device = _db.AddDevice("E-1");
            var date = DateTimeOffset.Parse("2024-05-01 12:00:00");
            // The factory makes equal entries for equal n. The second AddRange therefore repeats
            // entry 2, which must not be stored twice.
            Func<int, LogEventModel> entry = n => new LogEventModel
            {
                DeviceId = device.Id, EntryMemoryIndex = (ushort)n, EntryRelativeNum = n, EntryDate = date.AddMinutes(n),
                Created = date, EventDirectionId = 1, EventMessageId = 1, EventSeverityId = 1, EventSourceId = 1
            };
            service.LogEvents.AddRange(new List<LogEventModel> { entry(1), entry(2) });
            // Entries already stored for the device are skipped; only the third one is new.
            service.LogEvents.AddRange(new List<LogEventModel> { entry(2), entry(3) });

            var log = service.LogEvents.GetAllByDeviceId(device.Id);
            // Entries 1 to 3 are each stored once and read back in descending order.
            Assert.Equal(new[] { 3, 2, 1 }, log.Select(e => e.EntryRelativeNum));
            Assert.Equal(42, log[0].MessageCode);
            Assert.Equal(3, service.LogEvents.GetLastEventByDeviceId(device.Id).EntryRelativeNum);

            service.LogEvents.DeleteAllByDeviceId(device.Id);
            Assert.Empty(service.LogEvents.GetAllByDeviceId(device.Id));
        }

        [Fact]
        public void EmptyEventLogIsNotSaved()
        {
            // An empty list is rejected with exactly System.Exception, not a subclass.
            Assert.Throws<Exception>(() => _db.Service.LogEvents.AddRange(new List<LogEventModel>()));
        }
    }
}
