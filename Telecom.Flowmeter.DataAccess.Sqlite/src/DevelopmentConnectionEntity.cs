/*
 * Persists one set of serial connection settings. The port is kept as a name string, and every
 * other setting is kept as a plain int, including timeout, baud rate, parity and stop bits.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("DevelopmentConnections")]
    public class DevelopmentConnectionEntity : Entity
    {
        public string Port { get; set; }

        public int Timeout { get; set; }

        public int Address { get; set; }

        public int BaudRate { get; set; }

        public int DataBits { get; set; }

        public int Protocol { get; set; }

        public int Parity { get; set; }

        public int StopBits { get; set; }
    }
}
