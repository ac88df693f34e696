/*
 * A firmware row with an int Version, a Name, a Description and a 64-bit MapRegistersCrc. It is
 * linked to device types through DeviceTypes, which pairs with DeviceTypeEntity.FirmWares.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("FirmWares")]
    public class FirmWareEntity : Entity
    {
        public int Version { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public ICollection<DeviceTypeEntity> DeviceTypes { get; set; }
        public long MapRegistersCrc { get; set; }
    }
}
