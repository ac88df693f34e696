/*
 * An event message identified by an int Code within one firmware. It also carries the name and
 * descriptions inherited from EventBase.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("EventMessages")]
    public class EventMessageEntity : EventBase
    {
        public int Code { get; set; }

        public int FirmWareId { get; set; }

        public FirmWareEntity FirmWare { get; set; }
    }
}
