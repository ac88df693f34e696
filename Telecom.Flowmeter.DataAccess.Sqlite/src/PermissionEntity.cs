/*
 * Gives one user separate Read and Write flags on one device register. PermissionProfileEntity
 * keeps the same flags against register profiles instead.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("Permissions")]
    public class PermissionEntity : Entity
    {
        public RegisterEntity Register { get; set; }

        public int RegisterId { get; set; }

        public int UserId { get; set; }

        public UserEntity User { get; set; }

        public bool Read { get; set; }

        public bool Write { get; set; }
    }
}
