using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Properties;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models
{
    /// <summary>
    /// List of register-to-property mappers for one object type; the order added is the order used
    /// for writes.
    /// </summary>
    public sealed class RegisterPropertyCollection<TObject> : List<RegisterPropertyMapper<TObject>> where TObject : class
    {
        /// <summary>
        /// Resolved from the container on first use and shared by every collection of the same
        /// TObject.
        /// </summary>
        private static readonly Lazy<IModbus> lazy = new Lazy<IModbus>(() => UnityContainerExtension.GetService<IModbus>());
        public static IModbus ModbusInstance => lazy.Value;

        /// <summary>
        /// Добавляет отображения регистра на свойство - будет создан экземпляр класса RegisterPropertyMapper<TObject>
        /// </summary>
        /// <param name="register">Регистр полученный из системных настроек</param>
        /// <param name="property">Выражение отображающее указатель на свойство объекта TObject</param>
        /// <param name="canCasting">Флаг определяющий возможность приведения типа (не проверка доступности конвертора)</param>
        public void AddRegister<TProperty>(BusinessAccess.Models.RegisterModel register, Expression<Func<TObject, TProperty>> property, bool canCasting = false)
        {
            if (register is null)
            {
                // A null register means the code had no register in the settings; failing here
                // stops a map with a hole from being built.
                throw new Exception(Resources.MessageRegisterMappingFail);
            }

            var result = Accessor.For<TObject>().From(property) as IAccessor;
            
            this.Add(new RegisterPropertyMapper<TObject>(register, result, canCasting));
        }

        /// <summary>
        /// Добавляет отображения регистра на свойство - будет создан экземпляр класса RegisterPropertyMapper<TObject>
        /// </summary>      
        /// <param name="registerCode">Код регистра - будет выбран через ModbusInstance</param>
        /// <param name="property">Выражение отображающее указатель на свойство объекта TObject</param>
        /// <param name="canCasting">Флаг определяющий возможность приведения типа (не проверка доступности конвертора)</param>
        public void AddRegister<TProperty>(RegisterCodeEnum registerCode, Expression<Func<TObject, TProperty>> property, bool canCasting = false)
        {
            // Looks the code up in the shared Modbus instance, so the register settings must be
            // loaded before maps are filled.
            var ppr = RegisterPropertyCollection<TObject>.ModbusInstance;
            var register = ppr.GetRegisterByCode(registerCode);
            this.AddRegister(register, property, canCasting);
        }
    }
}
