/*
 * Register category lookup row with a Code and a Name. Every register and register profile
 * requires one, since their RegisterCategoryId is not nullable.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("RegisterCategories")]
    public class RegisterCategoryEntity : Entity
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
