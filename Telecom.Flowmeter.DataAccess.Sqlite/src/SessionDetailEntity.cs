/*
 * One event within a SessionEntity: a named change at EventDate with an int EventType. The old and
 * new values are kept as strings, whereas LogRegisterEntity keeps raw bytes.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("SessionDetails")]
    public class SessionDetailEntity : Entity
    {
        public SessionEntity Session { get; set; }

        public int SessionId { get; set; }

        public string Name { get; set; }

        public DateTime EventDate { get; set; }

        public int EventType { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }
    }
}
