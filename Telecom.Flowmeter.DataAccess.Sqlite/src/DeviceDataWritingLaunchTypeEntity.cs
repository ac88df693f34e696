/*
 * Launch-type lookup row referenced by DeviceDataWritingTaskEntity.LaunchTypeId. It holds a
 * display Name, its English NameEn and a Code.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("DeviceDataWritingLaunchTypes")]
    public class DeviceDataWritingLaunchTypeEntity : Entity
    {
        public string Name { get; set; }

        public string NameEn { get; set; }

        public string Code { get; set; }
    }
}
