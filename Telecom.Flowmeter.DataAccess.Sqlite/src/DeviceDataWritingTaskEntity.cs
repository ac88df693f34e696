/*
 * Describes a data-writing job for one device. It links to lookup rows for its status and launch
 * type, and optionally to a result. It keeps its Interval, its time window and its target lists.
 * DeviceDataWritingFragmentEntity rows point back to it through TaskId.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("DeviceDataWritingTasks")]
    public class DeviceDataWritingTaskEntity : Entity
    {
        public int DeviceId { get; set; }

        public DeviceEntity Device { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int StatusId { get; set; }

        public DeviceDataWritingStatusEntity Status { get; set; }

        public DateTime Created { get; set; }

        public int? ResultId { get; set; }

        public DeviceDataWritingResultEntity Result { get; set; }

        public int LaunchTypeId { get; set; }

        public DeviceDataWritingLaunchTypeEntity LaunchType { get; set; }

        public int Interval { get; set; }

        /// <summary>
        /// BeginTime and EndTime are nullable, so either bound of the window may be absent.
        /// </summary>
        public DateTime? BeginTime { get; set; }

        public DateTime? EndTime { get; set; }

        /// <summary>
        /// Registers and PathNumbers are opaque byte blobs, and nothing in this class fixes their
        /// layout.
        /// </summary>
        public byte[] Registers { get; set; }

        public byte[] PathNumbers { get; set; }
    }
}
