/*
 * Extension methods that read a Modbus holding register and turn its raw value into a requested
 * numeric type. The converter overload of ReadHoldingRegisterAsync awaits the single-type
 * overload, which awaits the service read and casts the result. CastValue first converts the value
 * buffer to the register's own system type, then changes that object to the target type. It
 * rejects null registers, null buffers and types outside a fixed list.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Modbus.Queries.Read.Facade;

namespace Telecom.Flowmeter.Modules.EventLog.Extensions
{
    public static class ModbusExtension
    {
        public static async Task<TResult> ReadHoldingRegisterAsync<TCastType,TResult>
        (
            this IModbus modbusService,
            RegisterModel register,
            Func<TCastType, TResult> Converter)
            where TCastType : struct
        {
            TCastType value = await modbusService.ReadHoldingRegisterAsync<TCastType>(register);
            return Converter(value);
        }

        public static async Task<TCastType> ReadHoldingRegisterAsync<TCastType>(this IModbus modbusService, RegisterModel register) where TCastType : struct
        { 
            var registerResult = await modbusService.ReadHoldingRegisterAsync(register);
            return registerResult.Result.CastValue<TCastType>();
        }

        /// <summary>
        /// These are the target types CastValue accepts. Any other TOutput, such as byte or
        /// decimal, fails with InvalidCastException before any conversion is tried.
        /// </summary>
        static Type[] _permittedRegisterCastTypes = { typeof(uint), typeof(int), typeof(float), typeof(ushort), typeof(short), typeof(ulong), typeof(long), typeof(double), typeof(string) };

        public static TOutput CastValue<TOutput>(this RegisterModel register) where TOutput : struct
        {
            if (register == null)
            {
                throw new ArgumentNullException("RegisterModel is null - value casting is impossible");
            }

            if (register.Value == null)
            {
                throw new ArgumentException($"register {register.Name}, value buffer is null");
            }

            if (!_permittedRegisterCastTypes.Contains(typeof(TOutput)))
            {
                throw new InvalidCastException($"cannot cast register value to {typeof(TOutput).FullName} type");
            }

            object converted = register.Value.Convert(register.RegisterSystemType);

            if (converted == null)
            {
                throw new InvalidCastException($"cannot cast register value to {typeof(TOutput).FullName} type");
            }

            // Convert.ChangeType widens or narrows the intermediate value. For example, a ushort
            // 500 requested as int gives 500, while a value outside the target type's range throws
            // OverflowException.
            return (TOutput)Convert.ChangeType(converted, typeof(TOutput));
        }
    }
}
