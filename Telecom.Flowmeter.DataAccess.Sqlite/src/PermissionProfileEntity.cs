/*
 * Holds one user's Read and Write flags for one register profile.
 * RegisterProfileEntity.Permissions collects these rows for its profile, just as
 * RegisterEntity.Permissions collects PermissionEntity rows.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("PermissionProfiles")]
    public class PermissionProfileEntity : Entity
    {
        public RegisterProfileEntity RegisterProfile { get; set; }

        public int RegisterProfileId { get; set; }

        public int UserId { get; set; }

        public UserEntity User { get; set; }

        public bool Read { get; set; }

        public bool Write { get; set; }
    }
}
