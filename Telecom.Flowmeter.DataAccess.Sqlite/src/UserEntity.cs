/*
 * A user with localized names, a Login, an int CodeOnDevice and an Order. The class holds only a
 * HasPassword flag and no password field. Its DeviceTypes collection pairs with
 * DeviceTypeEntity.Users.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("Users")]
    public class UserEntity : Entity
    {
        public string Name { get; set; }

        public string NameEn { get; set; }

        public string Login { get; set; }

        public int CodeOnDevice { get; set; }

        public int Order { get; set; }

        public bool HasPassword { get; set; }

        public ICollection<DeviceTypeEntity> DeviceTypes { get; set; }
    }
}
