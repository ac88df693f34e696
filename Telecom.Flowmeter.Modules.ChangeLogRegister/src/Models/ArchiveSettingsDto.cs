/*
 * Holds archive and event-log settings as raw 16-bit words; record time and custom interval are
 * typed as object and start as a boxed int zero.
 */
namespace Telecom.Flowmeter.Modules.ChangeLogRegister.Models
{
    public class ArchiveSettingsDto
    {
        public ushort ArchiveConfig { get; set; }
        public ushort ClearingFlags { get; set; }
        public ushort EventLogConfig { get; set; }
        public object ArchiveRecordTime { get; set; } = 0;
        public object CustomArchiveInterval { get; set; } = 0;
    }
}
