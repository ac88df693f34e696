/*
 * Records one diagnostic session on a device. It keeps a required BeginTime, a nullable EndTime,
 * an int Result code, and Name and Path strings.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("DiagnosticSessions")]
    public class DiagnosticSessionEntity : Entity
    {
        public int Result { get; set; }

        public int DeviceId { get; set; }

        public DeviceEntity Device { get; set; }

        public DateTime Created { get; set; }

        public DateTime BeginTime { get; set; }

        public DateTime? EndTime { get; set; }

        public string Name { get; set; }

        public string Path { get; set; }
    }
}
