/*
 * Event source lookup table carrying only the Name and descriptions inherited from EventBase.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("EventSources")]
    public class EventSourceEntity : EventBase
    {
    }
}
