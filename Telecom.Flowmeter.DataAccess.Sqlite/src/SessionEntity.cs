/*
 * A user's working session with one device, running from BeginDate to a nullable EndDate. It has a
 * Description and an int ConnectionMode, and SessionDetailEntity rows point to it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("Sessions")]
    public class SessionEntity : Entity
    {
        public int UserId { get; set; }

        public int DeviceId { get; set; }

        public DeviceEntity Device { get; set; }

        public DateTime BeginDate { get; set; }

        public DateTime? EndDate { get; set; }

        public UserEntity User { get; set; }

        public string Description { get; set; }

        public int ConnectionMode { get; set; }
    }
}
