/*
 * A named group tied to one firmware, with a nullable ParentId and a Groups collection of the same
 * type. Registers and register profiles may reference a group through their nullable GroupId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("Groups")]
    public class GroupEntity : Entity
    {
        public int? ParentId { get; set; }

        public string Name { get; set; }

        public int FirmWareId { get; set; }

        public FirmWareEntity FirmWare { get; set; }

        public IEnumerable<GroupEntity> Groups { get; set; }
    }
}
