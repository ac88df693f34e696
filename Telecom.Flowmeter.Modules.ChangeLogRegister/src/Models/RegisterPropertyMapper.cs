/*
 * Links one device register to one property of an object and copies values between them in both
 * directions through ModbusConverter. The register given at construction stays the device side,
 * and a clone of it serves as a separate memory side. CopyValueFromProperty writes the property's
 * value into the clone, while CopyValueToProperty reads only from the original register, so a
 * value taken from the property is not seen by CopyValueToProperty unless DeviceRegister itself
 * changes.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.ChangeLogRegister.Models
{
    internal sealed class RegisterPropertyMapper<TObject>
    {
        public RegisterModel DeviceRegister { get; }
        public RegisterModel MemoryRegister { get; }
        public Type RegisterSystemType { get; }
        public IAccessor Property { get; }
        public ushort Address { get; }

        private RegisterPropertyMapper()
        {
        }

        public RegisterPropertyMapper(RegisterModel register, IAccessor property)
        {
            if (property == null) throw new ArgumentNullException("property");
            if (register == null) throw new ArgumentNullException("register");
            // Both copy methods convert to this one system type, so the register type and the
            // property type must match exactly.
            if (register.RegisterSystemType != property.Type)
                throw new ArgumentException($"Can not initialize property mapper, type of property {property.Type} not equal type {register.RegisterSystemType} of register: {register.Name}");
            DeviceRegister = register;
            // The clone keeps values written from the property apart from the register read from
            // the device.
            MemoryRegister = DeviceRegister.Clone() as RegisterModel;
            RegisterSystemType = register.RegisterSystemType;
            Property = property;
            Address = register.Address;
        }

        private void SetPropertyValue(TObject @object, object value)
        {
            Property.Set(@object, value);
        }

        private object GetPropertyValue(TObject instance)
        {
            return Property.Get(instance);
        }

        public void CopyValueFromProperty(TObject instance)
        {
            var propertyValue = GetPropertyValue(instance);
            // The property value is converted to the register's system type before it is stored in
            // the memory register.
            MemoryRegister.Value = ModbusConverter.Convert(propertyValue, RegisterSystemType);
        }

        public void CopyValueToProperty(TObject instance)
        {
            var registerValue = ModbusConverter.Convert(DeviceRegister.Value, RegisterSystemType);
            SetPropertyValue(instance, registerValue);
        }
    }
}
