/*
 * Reads a holding register through IModbus and turns its raw value buffer into a typed struct,
 * optionally passing it through a caller-supplied converter. Both read overloads lead into
 * CastValue. CastValue checks the register and the target type, decodes the buffer by the
 * register's own system type, and only then changes the result to the requested type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Telecom.Flowmeter.BusinessAccess.Common.Attributes;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.ChangeLogRegister.Extensions
{
    public static class ModbusExtension
    {
        public static async Task<TResult> ReadHoldingRegisterAsync<TCastType, TResult>
            (this IModbus modbusService, RegisterModel register, Func<TCastType, TResult> Converter)
            where TCastType : struct
        {
            
            // The generic read below does the Modbus request and the cast, so any read or cast
            // exception surfaces before the converter runs on an already typed value.
            var valueTmpRegisterInBytes = await ReadHoldingRegisterAsync<TCastType>(modbusService, register) ;        

            return Converter.Invoke(valueTmpRegisterInBytes);
        }

        public static async Task<TCastType> ReadHoldingRegisterAsync<TCastType>
            (this IModbus modbusService, RegisterModel register)
            where TCastType : struct
        {
            var promiseResult = await modbusService.ReadHoldingRegisterAsync(register);
            // The awaited call yields a wrapper whose Result is the register read back, and that
            // register is the one being cast.
            return promiseResult.Result.CastValue<TCastType>();
        }

        public static TOutput CastValue<TOutput>(this RegisterModel register)
            where TOutput : struct
        {
            if (register == null)
            {
                throw new ArgumentNullException("RegisterModel is null - value casting is impossible");
            }

            if (register.Value == null)
            {
                throw new ArgumentException($"register {register.Name}, value buffer is null");
            }

            // This check runs before decoding, so an unlisted struct such as byte or bool fails
            // without touching the buffer.
            if (!_permittedRegisterCastTypes.Contains(typeof(TOutput)))
            {
                throw new InvalidCastException($"cannot cast register value to {typeof(TOutput).FullName} type");
            }

            var casted = ModbusConverter.Convert(register.Value, register.RegisterSystemType);
            if (casted == null)
            {
                throw new InvalidCastException($"cannot cast register value to {typeof(TOutput).FullName} type");
            }
            // ChangeType widens or narrows the decoded value; for example, a decoded int 70000
            // requested as ushort throws OverflowException instead of wrapping.
            return (TOutput) Convert.ChangeType(casted, typeof(TOutput));
        }

        private static Type[] _permittedRegisterCastTypes = new[]
        {
            typeof(uint),
            typeof(int), 
            typeof(float), 
            typeof(ushort), 
            typeof(short), 
            typeof(ulong), 
            typeof(long), 
            typeof(double), 
            typeof(string)
        };
    }
}
