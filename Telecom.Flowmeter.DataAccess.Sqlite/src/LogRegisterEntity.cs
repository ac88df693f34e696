/*
 * Logs one register change on a device. It keeps the register profile concerned, the OldValue and
 * NewValue as raw bytes, the user id, the entry date and its memory and relative positions. Unlike
 * LogArchiveEntity, it has no absolute number.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Entities
{
    [Table("LogRegisters")]
    public class LogRegisterEntity : Entity
    {
        public int DeviceId { get; set; }

        public DeviceEntity Device { get; set; }

        public DateTime EntryDate { get; set; }

        public int EntryMemoryIndex { get; set; }

        public int EntryRelativeNum { get; set; }

        public DateTime Created { get; set; }

        public int RegisterProfileId { get; set; }

        public RegisterProfileEntity RegisterProfile { get; set; }

        public byte[] OldValue { get; set; }

        public byte[] NewValue { get; set; }

        public int UserId { get; set; }

        public UserEntity User { get; set; }
    }
}
