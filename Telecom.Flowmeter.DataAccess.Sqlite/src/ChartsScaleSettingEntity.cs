/*
 * Stores scale options for one chart, keyed by an int ChartType. Both flags are nullable, so a row
 * can leave either choice unset. CustomProperty is an opaque byte blob.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("ChartsScaleSettings")]
    public class ChartsScaleSettingEntity : Entity
    {
        public bool? IsAutoScale { get; set; }

        public bool? IsAbsolute { get; set; }

        public int ChartType { get; set; }

        public byte[] CustomProperty { get; set; }
    }
}
