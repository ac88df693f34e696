using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models
{
    /// <summary>
    /// Binds one device register to one property of TObject and converts values in both directions
    /// by the register's system type.
    /// </summary>
    public sealed class RegisterPropertyMapper<TObject>
    {
        public BusinessAccess.Models.RegisterModel DeviceRegister { get; }

        public BusinessAccess.Models.RegisterModel MemoryRegister { get; }

        public Type RegisterSystemType { get; }

        public IAccessor Property { get; }

        public UInt16 Address { get; }

        /// <summary>
        /// Конструктор по умолчанию запрещен для данного класса
        /// </summary>
        private RegisterPropertyMapper() { }

        public RegisterPropertyMapper(BusinessAccess.Models.RegisterModel register, IAccessor property, bool canCasting = false)
        {
            if (property is null)
            {
                throw new ArgumentNullException("property");
            }

            if (register is null)
            {
                throw new ArgumentNullException("register");
            }

            // Types must match exactly unless canCasting is set; the flag only skips this check
            // and does not prove a converter exists.
            if ((register.RegisterSystemType != property.Type) && (!canCasting))
            {
                throw new ArgumentException($"Can not initialize property mapper, type of property {property.Type} not equal type {register.RegisterSystemType} of register: {register.Name}");
            }

            // DeviceRegister is the shared register whose Value reads fill; MemoryRegister is a
            // private clone holding outgoing bytes.
            this.DeviceRegister = register;

            // копируем не по ссылке
            this.MemoryRegister = this.DeviceRegister.Clone() as BusinessAccess.Models.RegisterModel;
            this.RegisterSystemType = register.RegisterSystemType;
            this.Property = property;
            this.Address = register.Address;
        }

        /// <summary>
        /// Запись значения в свойство объекта
        /// </summary>
        /// <param name="object">Объект владельей свойством</param>
        /// <param name="value">Значение, записываемое в свойство</param>
        private void SetPropertyValue(TObject @object, Object value)
        {
            this.Property.Set(@object, value);
        }

        /// <summary>
        /// Получение значения свойства объекта instance
        /// </summary>
        /// <param name="instance">Объект владелец свойства</param>
        /// <returns></returns>
        private Object GetPropertyValue(TObject instance)
        {
            return this.Property.Get(instance);
        }

        /// <summary>
        /// Копирует значение из свойства объекта в регистр исходя из типа указанного в регистре
        /// </summary>
        /// <param name="instance">Объект владельца свойства</param>
        public void CopyValueFromProperty(TObject instance)
        {
            var value = this.GetPropertyValue(instance);
            // Writing into the clone leaves DeviceRegister.Value unchanged until a read updates
            // it.
            this.MemoryRegister.Value = ModbusConverter.Convert(value, this.RegisterSystemType);
        }

        /// <summary>
        /// Копирует значение из регистра в указанное свойство объекта
        /// </summary>
        /// <param name="instance">Объект владелец свойства</param>
        public void CopyValueToProperty(TObject instance)
        {
            // Uses whatever DeviceRegister holds at call time, so calling this before a read
            // copies the previous value.
            var value = ModbusConverter.Convert(this.DeviceRegister.Value, this.RegisterSystemType);
            this.SetPropertyValue(instance, value);
        }
    }
}
