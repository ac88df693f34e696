/*
 * Diagnostic event group table with only EventBase columns. EventDiagMessageEntity references it
 * through EventDiagGroupId.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("EventDiagGroups")]
    public class EventDiagGroupEntity : EventBase
    {
    }
}
