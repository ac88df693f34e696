/*
 * A register of one specific device, located by an int Address. It has a type and a category,
 * optionally a unit, group and code, and keeps its default, minimum and maximum values as raw
 * bytes. It has the same fields as RegisterProfileEntity, except that it belongs to a DeviceEntity
 * where the profile belongs to a FirmWareEntity. Its Permissions list holds per-user
 * PermissionEntity rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("Registers")]
    public class RegisterEntity : Entity
    {
        /// <summary>
        /// UnitsId, RegisterCodeId and GroupId are nullable, so a register may lack units, a code
        /// or a group. RegisterTypeId and RegisterCategoryId are plain ints and so are always set.
        /// </summary>
        public int? UnitsId { get; set; }

        public UnitsEntity Units { get; set; }

        public List<PermissionEntity> Permissions { get; set; }

        public int DeviceId { get; set; }

        public int? RegisterCodeId { get; set; }

        /// <summary>
        /// RegisterCodePrefix is a free string stored apart from RegisterCodeId, and nothing here
        /// requires one when the other is present.
        /// </summary>
        public string RegisterCodePrefix { get; set; }
        public RegisterCodeEntity RegisterCode { get; set; }

        public DeviceEntity Device { get; set; }

        public int? GroupId { get; set; }

        public GroupEntity Group { get; set; }

        public int RegisterTypeId { get; set; }

        public RegisterTypeEntity RegisterType { get; set; }

        public string Name { get; set; }

        public int Address { get; set; }

        public string Description { get; set; }

        public byte[] MinValue { get; set; }

        public byte[] MaxValue { get; set; }

        public byte[] DefaultValue { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsSystem { get; set; }

        public bool ReadRealTime { get; set; }

        public int NumberOfPoint { get; set; }

        public int RegisterCategoryId { get; set; }

        public RegisterCategoryEntity RegisterCategory { get; set; }
    }
}
