using System;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Models
{
    /// <summary>
    /// A register as a snapshot stores it: Value holds the typed value (float, ushort, string, ...).
    /// </summary>
    internal sealed class StorageRegisterModel
    {
        public ushort Address { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public Type RegisterSystemType { get; set; }

        public object Value { get; set; }

        public string Description { get; set; }
    }
}
