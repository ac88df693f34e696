/*
 * Entity Framework row for the ConfigurationSets table, storing one named configuration as raw
 * bytes for a single device type.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("ConfigurationSets")]
    public class ConfigurationSetEntity : Entity
    {
        public int DeviceTypeId { get; set; }
        public string Name { get; set; }
        public byte[] Configuration { get; set; }
        public DeviceTypeEntity DeviceType { get; set; }
    }
}
