/*
 * Recreates the RegisterProfiles table and fills it from a device description supplied through a
 * lazily loaded contract. ExportData walks each firmware's root group. It passes registers to the
 * row-building AddRegister overload and nested groups to the recursive one, so registers at any
 * depth become rows keyed by their own Id and tagged with the firmware and their innermost
 * enclosing group. Along the way, GetCode turns code names into RegisterCodes Ids, and GetValue
 * turns default, minimum and maximum strings into bytes shaped by the register's type. All rows
 * are saved together at the end of ExportData.
 */
using System;
using System.Globalization;
using System.Text;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.DataAccess.Sqlite.Entities;
using Telecom.Flowmeter.DataAccess.Sqlite.Migrations.DataService;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Migrations
{
    internal class RegisterProfilesMigration : BaseMigration
    {
        /// <summary>
        /// Text register values are stored as code page 1251 bytes, one byte per character.
        /// </summary>
        private readonly Encoding _encoding = Encoding.GetEncoding(1251);

        /// <summary>
        /// The device contract is loaded only on first access in ExportData; CreateTable never
        /// touches it.
        /// </summary>
        private Lazy<DeviceDataContract> _device;

        public RegisterProfilesMigration(Lazy<DeviceDataContract> device)
        {
            _device = device;
        }

        public override void CreateTable(SqliteDataAccessService DbContext)
        {
            // Dropping discards existing profiles. Id has no AUTOINCREMENT because rows take their
            // Ids from the contract. Deleting a firmware, group or register type deletes its
            // profiles, while deleting units only clears UnitsId. The four flag columns accept
            // only 0 or 1.
            var sqlCreateTable = $@"DROP TABLE IF EXISTS RegisterProfiles;

                        CREATE TABLE RegisterProfiles (
                            Id                  INTEGER     PRIMARY KEY,
                            FirmWareId          INTEGER     REFERENCES FirmWares (Id)    ON DELETE CASCADE NOT NULL,
                            GroupId             INTEGER     REFERENCES Groups (Id)              ON DELETE CASCADE NULL,
                            UnitsId             INTEGER     REFERENCES Units (Id) ON DELETE SET NULL NULL,
                            RegisterTypeId      INTEGER     REFERENCES RegisterTypes (Id)       ON DELETE CASCADE NOT NULL,
                            RegisterCodeId      INTEGER     REFERENCES RegisterCodes (Id) NULL,
                            RegisterCodePrefix  TEXT (20)   NULL,
                            RegisterCategoryId  INTEGER     REFERENCES RegisterCategories (Id) NOT NULL,
                            Name                TEXT (250)  NOT NULL,
                            Address             INTEGER     NOT NULL,
                            NumberOfPoint       INTEGER     NOT NULL,
                            Description         TEXT (1000),
                            DefaultValue        BLOB,
                            MinValue            BLOB,
                            MaxValue            BLOB,
                            ReadRealTime        INTEGER     CHECK (ReadRealTime = 0 OR ReadRealTime = 1) DEFAULT (1),
                            IsReadOnly          INTEGER     CHECK (IsReadOnly = 0 OR IsReadOnly = 1) DEFAULT (1),
                            IsHidden            INTEGER     CHECK (IsHidden = 0 OR IsHidden = 1) DEFAULT (0),
                            IsSystem            INTEGER     CHECK (IsSystem = 0 OR IsSystem = 1) DEFAULT (0)
                        );";

            DbContext.Database.ExecuteSqlCommand(sqlCreateTable);
        }

        public override void ExportData(SqliteDataAccessService DbContext)
        {
            try
            {
                // With change detection off, each Add does not rescan tracked entities. It is
                // switched back on in finally whatever happens.
                DbContext.Configuration.AutoDetectChangesEnabled = false;

                // Each entry pairs a firmware (the key) with its root group (the value).
                foreach (var firmWares in this._device.Value.FirmWares)
                {
                    var firmWare = firmWares.Key;
                    var group = firmWares.Value;
                    foreach (var groupItem in group.Items)
                    {
                        // These are exact type comparisons, so an item of a type derived from
                        // RegisterDataContract or GroupDataContract matches neither branch and is
                        // skipped.
                        if (groupItem.GetType() == typeof(RegisterDataContract))
                        {
                            var register = (RegisterDataContract)groupItem;
                            // Registers directly under the root get the root group's Id, or a null
                            // GroupId when that Id is 0.
                            AddRegister(DbContext, register, group, firmWare);
                        }

                        if (groupItem.GetType() == typeof(GroupDataContract))
                        {
                            var nested = (GroupDataContract)groupItem;
                            // Nested groups with null Items are skipped; the others are walked
                            // recursively.
                            if (nested.Items != null)
                                AddRegister(DbContext, nested, firmWare);
                        }
                    }
                }

                // A single SaveChanges writes every profile collected across all firmwares.
                DbContext.SaveChanges();
            }
            finally
            {
                DbContext.Configuration.AutoDetectChangesEnabled = true;
            }
        }

        /// <summary>
        /// Recursively walks a nested group. Registers become rows tagged with this group, and
        /// subgroups with non-null Items recurse with the same firmware, so depth is limited only
        /// by the stack.
        /// </summary>
        private void AddRegister(SqliteDataAccessService dbContext, GroupDataContract groupDataContract, FirmWareDataContract firmWareDataContract)
        {
            foreach (var item in groupDataContract.Items)
            {
                try
                {
                    if (item.GetType() == typeof(RegisterDataContract))
                    {
                        var register = (RegisterDataContract)item;
                        AddRegister(dbContext, register, groupDataContract, firmWareDataContract);
                    }

                    if (item.GetType() == typeof(GroupDataContract))
                    {
                        var nested = (GroupDataContract)item;
                        if (nested.Items != null)
                            AddRegister(dbContext, nested, firmWareDataContract);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Builds one profile row and adds it to the context without saving; ExportData saves
        /// later. The Id comes from the contract, so duplicate register Ids across firmwares would
        /// clash on save.
        /// </summary>
        private void AddRegister(SqliteDataAccessService dbContext, RegisterDataContract registerDataContract, GroupDataContract groupDataContract, FirmWareDataContract firmWareDataContract)
        {
            var registerProfiles = dbContext.RegisterProfiles;
            // GroupId 0 means no group and is stored as null, leaving the nullable foreign key
            // empty. RegisterCategoryId is the category code's numeric value and needs to match
            // the Ids 1 and 2 seeded in RegisterCategories.
            var registerProfile = new RegisterProfileEntity()
            {
                Address = registerDataContract.Address,
                DefaultValue = this.GetValue(registerDataContract.DefaultValue, registerDataContract),
                Description = registerDataContract.Description,
                UnitsId = registerDataContract.UnitsId,
                GroupId = groupDataContract.Id != default(int) ? groupDataContract.Id : null,
                FirmWareId = firmWareDataContract.Id,
                IsReadOnly = registerDataContract.IsReadOnly,
                IsSystem = registerDataContract.IsSystem,
                Id = registerDataContract.Id,
                MaxValue = this.GetValue(registerDataContract.MaxValue, registerDataContract),
                MinValue = this.GetValue(registerDataContract.MinValue, registerDataContract),
                Name = registerDataContract.Name,
                NumberOfPoint = registerDataContract.NumberOfPoints,
                ReadRealTime = registerDataContract.IsRealTime,
                RegisterCategoryId = (int)registerDataContract.CategoryCode,
                RegisterCodeId = this.GetCode(registerDataContract.Code),
                RegisterCodePrefix = registerDataContract.CodePrefix,
                RegisterTypeId = registerDataContract.RegisterType.Id
            };
            registerProfiles.Add(registerProfile);
        }

        /// <summary>
        /// Maps a code name to its RegisterCodeEnum value, which equals the RegisterCodes row Id
        /// seeded from the same enum. Null, empty or unknown names return null, as does any
        /// exception. Matching is by exact, case-sensitive name, so "5" or a differently cased name
        /// also returns null.
        /// </summary>
        private int? GetCode(string code)
        {
            try
            {
                if (code == null || string.IsNullOrEmpty(code))
                    return null;

                if (Enum.IsDefined(typeof(RegisterCodeEnum), code))
                    return (int?)Enum.Parse(typeof(RegisterCodeEnum), code);

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Converts a register's text value to bytes according to the .NET type named by its
        /// register type, and null stays null. Numbers are written with BitConverter in machine
        /// byte order. On a little-endian machine, ushort "300" gives {0x2C, 0x01}, and float "1.5"
        /// gives four bytes; floats are parsed with the invariant culture, so a dot is the
        /// separator. Text that does not parse yields zero of the same width, and apart from ushort
        /// each numeric branch also raises WarningEvent. Strings use the 1251 encoding, and any
        /// other type throws NotSupportedException.
        /// </summary>
        private byte[] GetValue(string value, RegisterDataContract register)
        {
            try
            {
                if (value == null)
                    return null;

                // When the type name cannot be resolved, the result is null, which falls through
                // every check to NotSupportedException.
                var type = this.GetType(register.RegisterType.Code);

                if (type == typeof(ushort))
                {
                    if (ushort.TryParse(value, out var result))
                        return BitConverter.GetBytes(result);

                    return BitConverter.GetBytes((ushort)0);
                }

                if (type == typeof(short))
                {
                    if (short.TryParse(value, out var result))
                        return BitConverter.GetBytes(result);

                    this.WarningEvent("Ошибка в значении регистров.");

                    return BitConverter.GetBytes((short)0);
                }

                if (type == typeof(uint))
                {
                    if (uint.TryParse(value, out var result))
                        return BitConverter.GetBytes(result);

                    this.WarningEvent("Ошибка в значении регистров.");

                    return BitConverter.GetBytes((uint)0);
                }

                if (type == typeof(int))
                {
                    if (int.TryParse(value, out var result))
                        return BitConverter.GetBytes(result);

                    this.WarningEvent("Ошибка в значении регистров.");

                    return BitConverter.GetBytes(0);
                }

                if (type == typeof(ulong))
                {
                    if (ulong.TryParse(value, out var result))
                        return BitConverter.GetBytes(result);

                    this.WarningEvent("Ошибка в значении регистров.");

                    return BitConverter.GetBytes((ulong)0);
                }

                if (type == typeof(long))
                {
                    if (long.TryParse(value, out var result))
                        return BitConverter.GetBytes(result);

                    this.WarningEvent("Ошибка в значении регистров.");

                    return BitConverter.GetBytes((long)0);
                }

                if (type == typeof(float))
                {
                    if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
                        return BitConverter.GetBytes(result);

                    this.WarningEvent("Ошибка в значении регистров.");

                    return BitConverter.GetBytes(0f);
                }

                if (type == typeof(double))
                {
                    if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result))
                        return BitConverter.GetBytes(result);

                    this.WarningEvent("Ошибка в значении регистров.");

                    return BitConverter.GetBytes(0.0);
                }

                if (type == typeof(string))
                {
                    return this._encoding.GetBytes(value);
                }

                throw new NotSupportedException();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Resolves a type name with Type.GetType, which returns null instead of throwing when the
        /// name is not found. Names such as System.Int32 resolve without an assembly qualifier.
        /// </summary>
        private Type GetType(String type)
        {
            return Type.GetType(type);
        }
    }
}
