namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Models
{
    /// <summary>
    /// A snapshot: the identity of the device it was taken from and its registers with values.
    /// </summary>
    internal sealed class SnapshotModel
    {
        public DeviceIdentModel DeviceIdent { get; set; }

        public StorageRegisterModel[] Registers { get; set; }
    }
}
