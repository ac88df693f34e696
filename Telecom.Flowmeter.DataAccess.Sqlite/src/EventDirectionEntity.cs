/*
 * Event direction lookup table that adds nothing beyond the EventBase columns.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("EventDirections")]
    public class EventDirectionEntity : EventBase
    {
    }
}
