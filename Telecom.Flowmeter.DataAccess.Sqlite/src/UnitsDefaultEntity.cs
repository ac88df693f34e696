/*
 * For one firmware and one kind of units, names the default UnitsValue. All three links are
 * required ints.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("UnitsDefaults")]
    public class UnitsDefaultEntity : Entity
    {
        public FirmWareEntity FirmWare { get; set; }

        public int FirmWareId { get; set; }

        public UnitsEntity Units { get; set; }

        public int UnitsId { get; set; }

        public UnitsValueEntity UnitsValue { get; set; }

        public int UnitsValueId { get; set; }
    }
}
