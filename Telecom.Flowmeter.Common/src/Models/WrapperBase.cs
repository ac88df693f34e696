/*
 * Gives wrappers the full range of a numeric type as raw bytes, used as default minimum and
 * maximum bounds. Each method compares the Type against eight numeric types in turn and returns
 * BitConverter.GetBytes of the matching limit, so the array length follows the type and the bytes
 * follow the machine's byte order. Both methods are virtual: WrapperRegister overrides them to
 * return a register's own bounds when those are set, and falls back to these otherwise.
 */
using System;
using System.Text;
using Prism.Mvvm;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Common.Models
{
    /// <summary>
    /// Базовый класс обертки
    /// </summary>
    public abstract class WrapperBase : BindableBase
    {
        /// <summary>
        /// Получить максимальное значение байтами
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        protected virtual byte[] GetMaxValue(Type type)
        {
            // Example: typeof(ushort) gives a 2-byte array of ushort.MaxValue and typeof(double)
            // an 8-byte array. The order of the checks does not matter, because each type matches
            // only one branch.
            if (type == typeof(ushort))
                return BitConverter.GetBytes(ushort.MaxValue);

            if (type == typeof(short))
                return BitConverter.GetBytes(short.MaxValue);

            if (type == typeof(uint))
                return BitConverter.GetBytes(uint.MaxValue);

            if (type == typeof(int))
                return BitConverter.GetBytes(int.MaxValue);

            if (type == typeof(ulong))
                return BitConverter.GetBytes(ulong.MaxValue);

            if (type == typeof(long))
                return BitConverter.GetBytes(long.MaxValue);

            if (type == typeof(double))
                return BitConverter.GetBytes(double.MaxValue);

            if (type == typeof(float))
                return BitConverter.GetBytes(float.MaxValue);

            // Any other type, such as byte or decimal, ends here, so callers must pass one of the
            // eight types above.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Получить минимальное значение байтами
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        protected virtual byte[] GetMinValue(Type type)
        {
            if (type == typeof(ushort))
                return BitConverter.GetBytes(ushort.MinValue);

            if (type == typeof(short))
                return BitConverter.GetBytes(short.MinValue);

            if (type == typeof(uint))
                return BitConverter.GetBytes(uint.MinValue);

            if (type == typeof(int))
                return BitConverter.GetBytes(int.MinValue);

            if (type == typeof(ulong))
                return BitConverter.GetBytes(ulong.MinValue);

            if (type == typeof(long))
                return BitConverter.GetBytes(long.MinValue);

            if (type == typeof(double))
                return BitConverter.GetBytes(double.MinValue);

            if (type == typeof(float))
                return BitConverter.GetBytes(float.MinValue);

            throw new NotSupportedException();
        }
    }
}
