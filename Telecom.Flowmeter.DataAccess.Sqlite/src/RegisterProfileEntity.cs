/*
 * A register definition held per firmware rather than per device. It carries an address, a type
 * and category, an optional group, unit and code, raw default, minimum and maximum values, and
 * flags. LogRegisterEntity records changes against these profiles, and Permissions holds per-user
 * PermissionProfileEntity rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("RegisterProfiles")]
    public class RegisterProfileEntity : Entity
    {
        public List<PermissionProfileEntity> Permissions { get; set; }

        public int FirmWareId { get; set; }

        public FirmWareEntity FirmWare { get; set; }

        /// <summary>
        /// GroupId, UnitsId and RegisterCodeId are nullable, so a profile may have no group, units
        /// or code. FirmWareId, RegisterTypeId and RegisterCategoryId are required ints.
        /// </summary>
        public int? GroupId { get; set; }

        public int? UnitsId { get; set; }

        public int? RegisterCodeId { get; set; }

        public RegisterCodeEntity RegisterCode { get; set; }

        public string RegisterCodePrefix { get; set; }

        public UnitsEntity Units { get; set; }

        public GroupEntity Group { get; set; }

        public int RegisterTypeId { get; set; }

        public RegisterTypeEntity RegisterType { get; set; }

        public string Name { get; set; }

        public int Address { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// DefaultValue, MinValue and MaxValue are opaque byte arrays, and this class does not fix
        /// their encoding.
        /// </summary>
        public byte[] DefaultValue { get; set; }

        public byte[] MinValue { get; set; }

        public byte[] MaxValue { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsSystem { get; set; }

        public int NumberOfPoint { get; set; }

        public int RegisterCategoryId { get; set; }

        public RegisterCategoryEntity RegisterCategory { get; set; }

        public bool ReadRealTime { get; set; }
    }
}
