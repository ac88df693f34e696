using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.IoCheck.Models
{
    /// <summary>
    /// Binds one device register to one display property of a port view model. DeviceRegister is
    /// the device's register, whose Value reads fill; MemoryRegister is a copy that holds the
    /// bytes about to be written.
    /// </summary>
    public sealed class RegisterMapping
    {
        public RegisterMapping(IModbus modbusService, RegisterCodeEnum code, IDynamicAccessor displayProperty)
            : this(modbusService.GetRegisterByCode(code), displayProperty)
        {
        }

        /// <summary>
        /// A register the device does not have (null) throws, so the port builds no mapping for it.
        /// </summary>
        public RegisterMapping(RegisterModel register, IDynamicAccessor displayProperty)
        {
            DeviceRegister = register ?? throw new ArgumentNullException(nameof(register));
            DisplayProperty = displayProperty ?? throw new ArgumentNullException(nameof(displayProperty));
            MemoryRegister = (RegisterModel)register.Clone();
        }

        public RegisterModel DeviceRegister { get; }

        public RegisterModel MemoryRegister { get; }

        public IDynamicAccessor DisplayProperty { get; }

        public ushort Address => DeviceRegister.Address;
    }
}
