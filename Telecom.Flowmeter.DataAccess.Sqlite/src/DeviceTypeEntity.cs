/*
 * A device type belongs to one device group and carries a Priority, localized names and
 * descriptions, a Code and a raw DeviceType byte value. FirmWareEntity and UserEntity each have a
 * matching DeviceTypes collection, so both of these links have collections on each side.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("DeviceTypes")]
    public class DeviceTypeEntity : Entity
    {
        public ICollection<FirmWareEntity> FirmWares { get; set; }

        public int DeviceGroupId { get; set; }

        public int Priority { get; set; }

        public DeviceGroupEntity DeviceGroup { get; set; }

        public string Name { get; set; }

        public string NameEn { get; set; }

        public string Code { get; set; }

        public byte[] DeviceType { get; set; }

        public string Description { get; set; }

        public string DescriptionEn { get; set; }

        public ICollection<UserEntity> Users { get; set; }
    }
}
