/*
 * Register code lookup with a Code and a Description. Registers and profiles reference it
 * optionally, beside a separate RegisterCodePrefix string.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("RegisterCodes")]
    public class RegisterCodeEntity : Entity
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
