/*
 * One concrete value of a kind of units, with names, a Code and localized captions. Formula is
 * stored as a nullable double rather than as text, so a value may have none.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("UnitsValues")]
    public class UnitsValueEntity : Entity
    {
        public UnitsEntity Units { get; set; }

        public int UnitsId { get; set; }

        public string Name { get; set; }

        public string NameEn { get; set; }

        public string Code { get; set; }

        public string Caption { get; set; }

        public string CaptionEn { get; set; }

        public double? Formula { get; set; }
    }
}
