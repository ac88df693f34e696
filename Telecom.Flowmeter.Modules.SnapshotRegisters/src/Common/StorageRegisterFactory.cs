using Telecom.Flowmeter.Modules.SnapshotRegisters.Models;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Common
{
    /// <summary>
    /// Makes the snapshot's copy of a device register, its value typed by the register's type.
    /// </summary>
    internal static class StorageRegisterFactory
    {
        public static StorageRegisterModel Create(DeviceRegisterModel register)
        {
            return new StorageRegisterModel
            {
                Address = register.Address,
                Code = register.RegisterCode?.Code.ToString(),
                Name = register.Name,
                RegisterSystemType = register.RegisterSystemType,
                Value = register.TypedValue,
                Description = register.Description
            };
        }
    }
}
