/*
 * A diagnostic message tied to one bit position. It belongs to a diagnostic group and a firmware,
 * and carries a severity. Per-user visibility of the message is held in EventDiagPermissions,
 * whose rows each name a user and a Visibility flag.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("EventDiagMessages")]
    public class EventDiagMessageEntity : EventBase
    {
        public int BitPosition { get; set; }

        public int EventDiagGroupId { get; set; }

        public EventDiagGroupEntity EventDiagGroup { get; set; }

        public int EventSeverityId { get; set; }

        public EventSeverityEntity EventSeverity { get; set; }

        public int FirmWareId { get; set; }

        public FirmWareEntity FirmWare { get; set; }

        public ICollection<EventDiagPermissionEntity> EventDiagPermissions { get; set; }
    }
}
