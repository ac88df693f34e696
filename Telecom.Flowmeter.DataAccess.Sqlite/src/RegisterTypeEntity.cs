/*
 * Register type lookup holding only a Code. Every register and register profile requires one.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("RegisterTypes")]
    public class RegisterTypeEntity : Entity
    {
        public string Code { get; set; }
    }
}
