/*
 * Pairs Modbus register models with properties of a settings object, so register values and
 * property values can be moved in either direction. RegisterPropertyCollection builds the pairs
 * from property expressions. Each RegisterPropertyMapper checks that the register and property
 * types match, then keeps the register as DeviceRegister and a clone of it as MemoryRegister.
 * CopyValueToProperty writes DeviceRegister's value into the object, while CopyValueFromProperty
 * writes the object's value into MemoryRegister.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Workers
{
    internal sealed class RegisterPropertyCollection<TObject> : List<RegisterPropertyMapper<TObject>> where TObject : class
    {
        #region "Public Methods"

        public void AddRegister<TProperty>(RegisterModel register, Expression<Func<TObject, TProperty>> property)
        {
            // A null register throws the resource message here, before the mapper's own null check
            // runs.
            if (register == null) throw new Exception(Resources.MessageRegisterMappingFail);
            // If the built accessor is not an IAccessor, the as cast yields null and the mapper
            // constructor throws ArgumentNullException for property.
            Add(new RegisterPropertyMapper<TObject>(register, Accessor.For<TObject>().From(property) as IAccessor));
        }
        #endregion
    }

    internal sealed class RegisterPropertyMapper<TObject>
    {
        #region "Properties"

        public RegisterModel DeviceRegister { get; }
        public RegisterModel MemoryRegister { get; }
        public Type RegisterSystemType { get; }
        public IAccessor Property { get; }
        public ushort Address { get; }
        #endregion

        #region "Constructors"
        private RegisterPropertyMapper()
        {
        }

        public RegisterPropertyMapper(RegisterModel register, IAccessor property)
        {
            if (property == null) throw new ArgumentNullException(nameof(property));
            if (register == null) throw new ArgumentNullException(nameof(register));
            // The types must be equal, with no widening. For example, a ushort register paired
            // with an int property throws here.
            if (register.RegisterSystemType != property.Type)
            {
               throw new  ArgumentException($"Can not initialize property mapper, type of property {property.Type} not equal type {register.RegisterSystemType} of register: {register.Name}");
            }

            DeviceRegister = register;
            // Values read from the object go to this clone, while DeviceRegister stays the source
            // for CopyValueToProperty.
            MemoryRegister = DeviceRegister.Clone() as RegisterModel;
            RegisterSystemType = register.RegisterSystemType;
            Property = property;
            // Taken from the register once, at construction.
            Address = register.Address;
        }
        #endregion

        #region "Private Methods"

        private void SetPropertyValue(TObject @object, object value)
        {
            Property.Set(@object, value);
        }

        private object GetPropertyValue(TObject instance)
        {
            return Property.Get(instance);
        }
        #endregion

        #region "Public Methods"

        public void CopyValueFromProperty(TObject instance)
        {
            var valueProperty = GetPropertyValue(instance);
            // The property value is converted to the register's system type before it is stored in
            // the memory copy.
            MemoryRegister.Value = valueProperty.Convert(RegisterSystemType);
        }

        public void CopyValueToProperty(TObject instance)
        {
            // Converts the device register's value to RegisterSystemType, which the constructor
            // has already checked equals the property type.
            var valueProperty = DeviceRegister.Value.Convert(RegisterSystemType);
            SetPropertyValue(instance, valueProperty);
        }
        #endregion
    }
}
