/*
 * Ties one bit position to an event message and a severity. Each row therefore says which message
 * and severity belong to that bit.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("EventStatusLayouts")]
    public class EventStatusLayoutEntity : Entity
    {
        public int BitPosition { get; set; }

        public int EventMessageId { get; set; }

        public EventMessageEntity EventMessage { get; set; }

        public int EventSeverityId { get; set; }

        public EventSeverityEntity EventSeverity { get; set; }
    }
}
