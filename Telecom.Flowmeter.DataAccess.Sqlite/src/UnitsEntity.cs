using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    /// <summary>
    /// Units lookup row with a Name, an English NameEn and a Code. Registers, profiles and the
    /// other units tables reference it.
    /// </summary>
    [Table("Units")]
    public class UnitsEntity : Entity
    {
        public string Name { get; set; }

        public string NameEn { get; set; }

        public string Code { get; set; }
    }
}
