/*
 * A device row linked by id to one firmware and one device type. It keeps a readable
 * DisplaySerialNumber beside the raw SerialNumber bytes, and stores its connection settings as an
 * opaque byte blob. The class is [Serializable], as its Entity base is.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Serializable]
    [Table("Devices")]
    public class DeviceEntity : Entity
    {
        public int FirmWareId { get; set; }
        public FirmWareEntity FirmWare { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string DisplaySerialNumber { get; set; }

        public byte[] SerialNumber { get; set; }

        public byte[] ConnectionSetting { get; set; }

        public DateTime Created { get; set; }

        public int DeviceTypeId { get; set; }

        public DeviceTypeEntity DeviceType { get; set; }
    }
}
