/*
 * Device group lookup row that DeviceTypeEntity references through DeviceGroupId. It holds a Name,
 * an English NameEn and a Code.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("DeviceGroups")]
    public class DeviceGroupEntity : Entity
    {
        public string Name { get; set; }

        public string NameEn { get; set; }

        public string Code { get; set; }
    }
}
