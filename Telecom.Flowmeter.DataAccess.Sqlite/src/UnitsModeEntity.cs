/*
 * Pairs a kind of units and an int Mode with a UnitsValue. UnitsValueId is nullable, so a mode may
 * name no value.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("UnitsModes")]
    public class UnitsModeEntity : Entity
    {
        public UnitsEntity Units { get; set; }

        public int UnitsId { get; set; }

        public int Mode { get; set; }

        public UnitsValueEntity UnitsValue { get; set; }

        public int? UnitsValueId { get; set; }
    }
}
