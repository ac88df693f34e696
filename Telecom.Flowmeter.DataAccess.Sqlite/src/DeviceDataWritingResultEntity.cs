/*
 * Result lookup row referenced by DeviceDataWritingTaskEntity.ResultId. That id is nullable, so a
 * task row may have no result at all.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("DeviceDataWritingResults")]
    public class DeviceDataWritingResultEntity : Entity
    {
        public string Name { get; set; }

        public string NameEn { get; set; }

        public string Code { get; set; }
    }
}
