/*
 * Entity Framework row for the ArchiveTypes table: an archive type with a numeric code and two
 * names, linked through DeviceGroupId to its device group.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Serializable]
    [Table("ArchiveTypes")]
    public class ArchiveTypeEntity : Entity
    {
        public int DeviceGroupId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; }
        public string NameEn { get; set; }
        public DeviceGroupEntity DeviceGroup { get; set; }
    }
}
