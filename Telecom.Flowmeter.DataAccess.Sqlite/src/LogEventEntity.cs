/*
 * Maps one device log record to the LogEvents table, linking it by id to its device, direction,
 * message, severity and source rows, and treats two records as equal when their entry date and
 * relative number match.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("LogEvents")]
    public class LogEventEntity : Entity, IEquatable<LogEventEntity>
    {
        public int DeviceId { get; set; }
        public DeviceEntity Device { get; set; }
        
        public DateTime EntryDate { get; set; }
        public int EntryMemoryIndex { get; set; }
        public int EntryRelativeNum { get; set; }

        public DateTime Created { get; set; }

        public int EventDirectionId { get; set; }
        public EventDirectionEntity EventDirection { get; set; }
        
        public int EventMessageId { get; set; }
        public EventMessageEntity EventMessage { get; set; }
        
        public int EventSeverityId { get; set; }
        public EventSeverityEntity EventSeverity { get; set; }
        
        public int EventSourceId { get; set; }
        public EventSourceEntity EventSource { get; set; }

        
        /// <summary>
        /// Only these two fields count, so records from different devices with the same date and
        /// number compare equal.
        /// </summary>
        public bool Equals(LogEventEntity other)
        {
            if (other == null) return false;

            return EntryRelativeNum == other.EntryRelativeNum
                   & EntryDate == other.EntryDate;
        }

        public override bool Equals(object obj)
        {
            // Null or any object that is not a LogEventEntity becomes null through the cast and
            // compares unequal.
            return Equals(obj as LogEventEntity);
        }

        /// <summary>
        /// Hashes the same two fields that Equals compares, so equal records share a hash code in
        /// sets and dictionaries.
        /// </summary>
        public override int GetHashCode()
        {
            return Tuple.Create(EntryDate, EntryRelativeNum).GetHashCode();
        }
    }
}
