/*
 * Severity lookup table with only EventBase columns. Diagnostic messages and status layouts point
 * to it.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("EventSeverities")]
    public class EventSeverityEntity : EventBase
    {
    }
}
