/*
 * Carries archive settings between dialog and device: two ushort config words, ushort clearing
 * flags and two uint time values.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Archive
{
    internal sealed class ArchiveSettingsDto
    {
        public ushort EventLogConfig { get; set; }

        public ushort ArchiveConfig { set; get; }

        public ushort ClearingFlags { set; get; }

        public uint CustomArchiveInterval { set; get; }

        public uint ArchiveRecordTime { set; get; }
    }
}
