/*
 * Holds one archive entry of a device as raw Entry bytes. The entry is tagged with its
 * VersionEntry, its archive type and firmware, its EntryDate, and three position counters: memory
 * index, relative number and absolute number. Created is a separate timestamp from EntryDate.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("LogArchives")]
    public class LogArchiveEntity : Entity
    {
        public int DeviceId { get; set; }

        public DeviceEntity Device { get; set; }

        public DateTime EntryDate { get; set; }

        public int EntryMemoryIndex { get; set; }

        public int EntryRelativeNum { get; set; }

        public int EntryAbsoluteNum { get; set; }

        public DateTime Created { get; set; }

        public int ArchiveTypeId { get; set; }

        public ArchiveTypeEntity ArchiveType { get; set; }

        public int FirmWareId { get; set; }

        public FirmWareEntity FirmWare { get; set; }

        public int VersionEntry { get; set; }

        public byte[] Entry { get; set; }
    }
}
