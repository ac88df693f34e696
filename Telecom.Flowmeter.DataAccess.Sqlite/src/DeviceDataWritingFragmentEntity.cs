/*
 * Stores one chunk of data that belongs to a DeviceDataWritingTaskEntity through TaskId. The chunk
 * keeps its Data bytes, a separately stored Length and its own creation time.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("DeviceDataWritingFragments")]
    public class DeviceDataWritingFragmentEntity : Entity
    {
        public int TaskId { get; set; }

        public DateTime Created { get; set; }

        public DeviceDataWritingTaskEntity Task { get; set; }

        public int Length { get; set; }

        public byte[] Data { get; set; }
    }
}
