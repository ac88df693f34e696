/*
 * Translates between raw register bytes, read and written in the machine's byte order, and .NET
 * values in both directions; it also handles a packed 32-bit date format and binary object
 * serialization. Reading goes through Convert(byte[], Type), which picks a BitConverter call by
 * exact target type and turns NaN or infinite floats into 0. ConvertToString, Convert1 and
 * ConvertToString1 repeat that same type table, adding formatting or catch-all fallbacks. Writing
 * runs the other way: text or objects are first coerced with Convert<TOutput, TInput>, then turned
 * into bytes by Convert(object), and byte buffers are split into 16-bit register words. Strings on
 * both sides use the shared code page 1251 encoding set once in the static constructor.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.Modbus.Extensions
{
    public static class ModbusConverter
    {
        /// <summary>
        /// Runs once before the class is first used, so every string conversion and the Encoding
        /// property share the same Windows code page 1251 instance.
        /// </summary>
        static ModbusConverter()
        {
            _Encoding = Encoding.GetEncoding(1251);
        }

        #region Public Methods

        /// <summary>
        /// Decodes the register's stored bytes as TOutput through Convert&lt;T&gt;(byte[]). A null
        /// register, a buffer too short for the type, or a type outside the supported table all
        /// give null instead of an exception.
        /// </summary>
        public static TOutput? CastValue<TOutput>(this RegisterModel register) where TOutput : struct
        {
            if (register == null)
                return null;

            try
            {
                return Convert<TOutput>(register.Value);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Конвертация uint в datetime
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public static DateTime ConvertToDate(this uint date)
        {
            // Packed layout, low bit first: bits 0–5 hold the year offset from 2000 (so
            // 2000–2063), 6–9 the month, 10–14 the day, 15–19 the hour, 20–25 the minute and 26–31
            // the second. Example: 3051699413 unpacks to year field 21 (2021), month 3, day 15,
            // and time 10:30:45.
            uint year = ((uint)date & 0x3F) + 2000;
            uint month = ((uint)date & 0x3C0) >> 6;
            uint days = ((uint)date & 0x7C00) >> 10;
            uint hour = ((uint)date & 0xF8000) >> 15;
            uint minutes = ((uint)date & 0x3F00000) >> 20;
            uint seconds = ((uint)date & 0xFC000000) >> 26;
            // Invalid fields make the DateTime constructor throw: month 0 or above 12, day 0 or
            // past the month's end, hour above 23, or minute or second above 59. The value is then
            // written to the console and the fixed 1980-01-01 01:01:01 value is returned, so an
            // all-zero register reads as that value.
            try
            {
                return new DateTime((int)year, (int)month, (int)days, (int)hour, (int)minutes, (int)seconds);
            }
            catch
            {
                Console.WriteLine(string.Format("Time {0} сек.", date));
                return new DateTime(1980, 1, 1, 1, 1, 1);
            }
        }

        public static DateTime ConvertUnixTimeToDate(uint value)
        {
            // Kind is Local, so the later ToLocalTime call leaves the value unchanged: seconds are
            // counted from midnight at the start of 1970 in local time, with no time-zone shift.
            DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local);

            if (value == 6174)
                Console.WriteLine($"{value}");

            // If adding the seconds fails, the value is written to the console and the unshifted
            // 1970 base is returned.
            try
            {

                dtDateTime = dtDateTime.AddSeconds(value);
                return dtDateTime.ToLocalTime();
            }
            catch
            {
                Console.WriteLine(string.Format("Time {0} сек.", value));
                return dtDateTime;
            }
        }

        /// <summary>
        /// Inverse of ConvertToDate: the 2000–2063 check matches the six-bit year field, and every
        /// other field is masked to its width. Example: year 2021, month 3, day 15, 10:30:45 gives
        /// 21 | 192 | 15360 | 327680 | 31457280 | 3019898880 = 3051699413.
        /// </summary>
        public static uint ConvertDate(DateTime date)
        {
            if (date.Year < 2000 || date.Year > 2063)
                throw new ArgumentOutOfRangeException(Properties.Resources.DateOutRange);

            return (uint)(((date.Year - 2000) & 0x3F) | ((date.Month & 0x0F) << 6) | ((date.Day & 0x1F) << 10) | ((date.Hour & 0x1F) << 15) | ((date.Minute & 0x3F) << 20) | ((date.Second & 0x3F) << 26));
        }

        /// <summary>
        /// Uses the date layout with the year and month bits left zero. Days keep only their low
        /// five bits, so 32 days encode as 0. Example: 1 day 2 h 3 min 4 s gives 1024 | 65536 |
        /// 3145728 | 268435456 = 271647744.
        /// </summary>
        public static uint ConvertInterval(TimeSpan timeSpan)
        {
            return (uint)(0 |
                ((timeSpan.Days & 0x1F) << 10) | ((timeSpan.Hours & 0x1F) << 15) | ((timeSpan.Minutes & 0x3F) << 20) | ((timeSpan.Seconds & 0x3F) << 26));
        }

        /// <summary>
        /// Reads the day, hour, minute and second fields of the ConvertInterval layout and ignores
        /// the year and month bits, so 271647744 gives back 1.02:03:04.
        /// </summary>
        public static TimeSpan ConvertToInterval(uint interval)
        {
            uint days = (interval & 0x7C00) >> 10;
            int hours = (int)((interval & 0xF8000) >> 15);
            int minutes = (int)((interval & 0x3F00000) >> 20);
            int seconds = (int)((interval & 0xFC000000) >> 26);

            return new TimeSpan((int)days, hours, minutes, seconds);
        }

        /// <summary>
        /// Reads the first two bytes in the machine's byte order, so the array needs at least two
        /// elements.
        /// </summary>
        public static ushort ConverterToUInt16(this byte[] obj)
        {
            return BitConverter.ToUInt16(obj, 0);
        }

        /// <summary>
        /// Enum.Parse here is case-sensitive and accepts either a member name or a numeric string;
        /// an unknown name throws ArgumentException.
        /// </summary>
        public static RegisterCodeEnum GetRegisterCode(string code)
        {
            return (RegisterCodeEnum)Enum.Parse(typeof(RegisterCodeEnum), code);
        }

        /// <summary>
        /// Конвертация
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T Convert<T>(this byte[] obj)
        {
            if (obj == null)
                return default(T);

            // Decodes through Convert(byte[], Type) and then ChangeType. For a T outside that
            // method's table the inner result is null, which ChangeType rejects for a value type
            // with InvalidCastException.
            Type typeObject = typeof(T);
            return (T)System.Convert.ChangeType(Convert(obj, typeObject), typeObject);

        }

        /// <summary>
        /// Central decoding table, chosen by exact type match. The array must hold the type's size
        /// from offset 0, otherwise BitConverter throws: 2 bytes for short and ushort, 4 for int,
        /// uint, float and DateTime, 8 for long, ulong and double, and 1 for bool. Extra bytes are
        /// ignored. Unlisted types, such as byte or decimal, return null.
        /// </summary>
        public static object Convert(this byte[] obj, Type toType)
        {
            if (obj == null)
                return null;

            if (toType == typeof(DateTime))
                return ConvertToDate(BitConverter.ToUInt32(obj, 0));

            if (toType == typeof(uint))
                return BitConverter.ToUInt32(obj, 0);

            if (toType == typeof(int))
                return BitConverter.ToInt32(obj, 0);

            if (toType == typeof(ushort))
                return BitConverter.ToUInt16(obj, 0);

            if (toType == typeof(short))
                return BitConverter.ToInt16(obj, 0);

            // NaN and infinities, which BitConverter produces for some raw bit patterns, are
            // returned as 0 through ReplaceNoInit; the double branch below does the same.
            if (toType == typeof(float))
                return BitConverter.ToSingle(obj, 0).ReplaceNoInit();

            if (toType == typeof(ulong))
                return BitConverter.ToUInt64(obj, 0);

            if (toType == typeof(bool))
                return BitConverter.ToBoolean(obj, 0);

            if (toType == typeof(long))
                return BitConverter.ToInt64(obj, 0);

            // Every zero byte is removed, not only trailing padding, before the rest is decoded
            // with code page 1251.
            if (toType == typeof(string))
                return _Encoding.GetString(obj.Where(a => a != 0).ToArray());

            if (toType == typeof(double))
                return BitConverter.ToDouble(obj, 0).ReplaceNoInit();

            return null;
        }

        /// <summary>
        /// Uses the same type table as Convert(byte[], Type) but formats each number with the given
        /// format string; a null format gives each type's default text. The bool branch ignores the
        /// format, and string returns the decoded text directly.
        /// </summary>
        public static string ConvertToString(this byte[] obj, Type toType, string format)
        {
            if (obj == null)
                return null;

            if (toType == typeof(DateTime))
                return ConvertToDate(BitConverter.ToUInt32(obj, 0)).ToString(format);

            if (toType == typeof(uint))
                return BitConverter.ToUInt32(obj, 0).ToString(format);

            if (toType == typeof(int))
                return BitConverter.ToInt32(obj, 0).ToString(format);

            if (toType == typeof(ushort))
                return BitConverter.ToUInt16(obj, 0).ToString(format);

            if (toType == typeof(short))
                return BitConverter.ToInt16(obj, 0).ToString(format);

            if (toType == typeof(float))
                return BitConverter.ToSingle(obj, 0).ReplaceNoInit().ToString(format);

            if (toType == typeof(ulong))
                return BitConverter.ToUInt64(obj, 0).ToString(format);

            if (toType == typeof(bool))
                return BitConverter.ToBoolean(obj, 0).ToString();

            if (toType == typeof(long))
                return BitConverter.ToInt64(obj, 0).ToString(format);

            if (toType == typeof(string))
                return _Encoding.GetString(obj.Where(a => a != 0).ToArray());

            if (toType == typeof(double))
                return BitConverter.ToDouble(obj, 0).ReplaceNoInit().ToString(format);

            return null;
        }

        /// <summary>
        /// Variant of Convert(byte[], Type) with no null check: a null or too-short array makes
        /// BitConverter or Where throw, and the catch returns a boxed int 0. An unsupported type
        /// also returns int 0, so in those cases the result is an int whatever toType was.
        /// </summary>
        public static object Convert1(this byte[] obj, Type toType)
        {
            try
            {
                if (toType == typeof(DateTime))
                    return ConvertToDate(BitConverter.ToUInt32(obj, 0));

                if (toType == typeof(uint))
                    return BitConverter.ToUInt32(obj, 0);

                if (toType == typeof(int))
                    return BitConverter.ToInt32(obj, 0);

                if (toType == typeof(ushort))
                    return BitConverter.ToUInt16(obj, 0);

                if (toType == typeof(short))
                    return BitConverter.ToInt16(obj, 0);

                if (toType == typeof(float))
                    return BitConverter.ToSingle(obj, 0).ReplaceNoInit();

                if (toType == typeof(ulong))
                    return BitConverter.ToUInt64(obj, 0);

                if (toType == typeof(bool))
                    return BitConverter.ToBoolean(obj, 0);

                if (toType == typeof(long))
                    return BitConverter.ToInt64(obj, 0);

                if (toType == typeof(string))
                    return _Encoding.GetString(obj.Where(a => a != 0).ToArray());

                if (toType == typeof(double))
                    return BitConverter.ToDouble(obj, 0).ReplaceNoInit();
            }
            catch
            {
                return 0;
            }

            return 0;
        }

        /// <summary>
        /// Formatting counterpart of Convert1: an unsupported type gives an empty string. Any
        /// exception, such as a null or short array or an invalid format string, gives the literal
        /// text "Not found".
        /// </summary>
        public static string ConvertToString1(this byte[] obj, Type toType, string format)
        {
            try
            {
                if (toType == typeof(DateTime))
                {
                    var dt = ConvertToDate(BitConverter.ToUInt32(obj, 0));
                    return dt.ToString(format);
                }

                if (toType == typeof(uint))
                    return BitConverter.ToUInt32(obj, 0).ToString(format);

                if (toType == typeof(int))
                    return BitConverter.ToInt32(obj, 0).ToString(format);

                if (toType == typeof(ushort))
                    return BitConverter.ToUInt16(obj, 0).ToString(format);

                if (toType == typeof(short))
                    return BitConverter.ToInt16(obj, 0).ToString(format);

                if (toType == typeof(float))
                    return BitConverter.ToSingle(obj, 0).ReplaceNoInit().ToString(format);

                if (toType == typeof(ulong))
                    return BitConverter.ToUInt64(obj, 0).ToString(format);

                if (toType == typeof(bool))
                    return BitConverter.ToBoolean(obj, 0).ToString();

                if (toType == typeof(long))
                    return BitConverter.ToInt64(obj, 0).ToString(format);

                if (toType == typeof(string))
                    return _Encoding.GetString(obj.Where(a => a != 0).ToArray());

                if (toType == typeof(double))
                    return BitConverter.ToDouble(obj, 0).ReplaceNoInit().ToString(format);

                return string.Empty;
            }
            catch
            {
                return "Not found";
            }
        }

        /// <summary>
        /// NaN and both infinities become 0, and every finite value passes through unchanged.
        /// </summary>
        private static float ReplaceNoInit(this float value)
        {
            if (float.IsNaN(value) || float.IsInfinity(value))
                return 0;
            else
                return value;
        }

        private static double ReplaceNoInit(this double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
                return 0;
            else
                return value;
        }

        /// <summary>
        /// Used on boxed ChangeType results in Convert&lt;TOutput, TInput&gt;: only boxed float and
        /// double values are cleaned, and any other value is returned as is.
        /// </summary>
        private static object ReplaceNoInit(this object value)
        {
            if (value is float)
                return ((float)value).ReplaceNoInit();
            if (value is double)
                return ((double)value).ReplaceNoInit();
            return value;
        }

        /// <summary>
        /// Конвертер ushort в массив байт
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] Convert(this ushort obj)
        {
            return BitConverter.GetBytes(obj);
        }

        /// <summary>
        /// Each value adds two bytes in the machine's byte order, so n words give 2n bytes; on a
        /// little-endian machine 0x1234 becomes 0x34, 0x12. This is the inverse of Convert(byte[])
        /// returning ushort[].
        /// </summary>
        public static byte[] Convert(this ushort[] obj)
        {
            var retValue = new List<byte>();

            foreach (var value in obj)
            {
                retValue.AddRange(BitConverter.GetBytes(value));
            }

            return retValue.ToArray();
        }

        /// <summary>
        /// Packs words the same way as the array overload; the sequence is copied to a list first,
        /// so it is enumerated only once.
        /// </summary>
        public static byte[] Convert(this IEnumerable<ushort> obj)
        {
            var retValue = new List<byte>();

            obj.ToList().ForEach(a => retValue.AddRange(BitConverter.GetBytes(a)));

            return retValue.ToArray();
        }

        /// <summary>
        /// Decodes the bytes as typeObject, then converts that number to T with Convert&lt;T,
        /// TInput&gt;. Example on a little-endian machine: bytes 0x2C, 0x01 with typeObject ushort
        /// and T string decode to 300 and return "300". DateTime, bool and string source types are
        /// not handled and give default(T).
        /// </summary>
        public static T Convert<T>(this byte[] obj, Type typeObject)
        {
            if (obj == null)
                return default(T);

            if (typeObject == typeof(uint))
                return Convert<T, uint>(Convert<uint>(obj));
            if (typeObject == typeof(int))
                return Convert<T, int>(Convert<int>(obj));
            if (typeObject == typeof(ushort))
                return Convert<T, ushort>(Convert<ushort>(obj));
            if (typeObject == typeof(short))
                return Convert<T, short>(Convert<short>(obj));
            if (typeObject == typeof(float))
                return Convert<T, float>(Convert<float>(obj));
            if (typeObject == typeof(ulong))
                return Convert<T, ulong>(Convert<ulong>(obj));
            if (typeObject == typeof(long))
                return Convert<T, long>(Convert<long>(obj));
            if (typeObject == typeof(double))
                return Convert<T, double>(Convert<double>(obj));

            return default(T);
        }

        /// <summary>
        /// Coerces with Convert.ChangeType, which parses strings with the current culture.
        /// Non-numeric text throws FormatException, and an out-of-range value, such as "70000" to
        /// ushort, throws OverflowException. Float and double results pass through ReplaceNoInit. A
        /// null value or a target type outside the list gives default(TOutput).
        /// </summary>
        public static TOutput Convert<TOutput, TInput>(this TInput value)
        {
            Type toType = typeof(TOutput);

            if (value == null)
                return default(TOutput);

            if (toType == typeof(string))
                return (TOutput)System.Convert.ChangeType(value, typeof(TOutput));

            if (toType == typeof(ulong) ||
                toType == typeof(long) ||
                toType == typeof(uint) ||
                toType == typeof(int) ||
                toType == typeof(float) ||
                toType == typeof(double) ||
                toType == typeof(ushort) ||
                toType == typeof(short))
                return (TOutput)System.Convert.ChangeType(value, typeof(TOutput)).ReplaceNoInit();

            return default(TOutput);
        }

        /// <summary>
        /// Encodes a boxed primitive in the machine's byte order, or a string in code page 1251.
        /// The exact runtime type decides the branch, so byte, bool, DateTime, decimal and null all
        /// reach the NotSupportedException.
        /// </summary>
        public static byte[] Convert(this object value)
        {
            if (value is ushort)
                return BitConverter.GetBytes((ushort)value);
            if (value is short)
                return BitConverter.GetBytes((short)value);
            if (value is uint)
                return BitConverter.GetBytes((uint)value);
            if (value is int)
                return BitConverter.GetBytes((int)value);
            if (value is float)
                return BitConverter.GetBytes((float)value);
            if (value is ulong)
                return BitConverter.GetBytes((ulong)value);
            if (value is long)
                return BitConverter.GetBytes((long)value);
            if (value is string)
                return _Encoding.GetBytes(value as string);
            if (value is double)
                return BitConverter.GetBytes((double)value);

            throw new NotSupportedException(Properties.Resources.DataTypeNotSupported);
        }

        /// <summary>
        /// Turns the value into bytes and splits them into 16-bit words: a uint or float becomes
        /// two words and a long, ulong or double four, with the low-order word first on a
        /// little-endian machine. Unlisted types throw NotSupportedException.
        /// </summary>
        public static ushort[] ConvertToUshortArray<T>(this T value)
        {
            if (value is ushort)
                return Convert(BitConverter.GetBytes(System.Convert.ToUInt16(value)));
            if (value is short)
                return Convert(BitConverter.GetBytes(System.Convert.ToInt16(value)));
            if (value is byte)
                return Convert(BitConverter.GetBytes(System.Convert.ToByte(value)));
            if (value is uint)
                return Convert(BitConverter.GetBytes(System.Convert.ToUInt32(value)));
            if (value is int)
                return Convert(BitConverter.GetBytes(System.Convert.ToInt32(value)));
            if (value is float)
                return Convert(BitConverter.GetBytes(System.Convert.ToSingle(value)));
            if (value is ulong)
                return Convert(BitConverter.GetBytes(System.Convert.ToUInt64(value)));
            if (value is long)
                return Convert(BitConverter.GetBytes(System.Convert.ToInt64(value)));
            if (value is double)
                return Convert(BitConverter.GetBytes(System.Convert.ToDouble(value)));

            throw new NotSupportedException(Properties.Resources.DataTypeNotSupported);
        }


        /// <summary>
        /// Pairs bytes into 16-bit words in the machine's byte order. The length must be even,
        /// because an odd last byte makes BitConverter throw once enumeration reaches it; a null
        /// array also fails during enumeration.
        /// </summary>
        public static ushort[] Convert(this byte[] obj)
        {
            return ConvertToEnumerable(obj).ToArray();
        }

        /// <summary>
        /// Parses text into the given numeric type and returns its bytes; for example, "300" as
        /// ushort gives 0x2C, 0x01 on a little-endian machine. Parse errors propagate from
        /// Convert&lt;TOutput, TInput&gt;, and string, bool or DateTime target types return null.
        /// </summary>
        public static byte[] Convert(string value, Type typeObject)
        {
            if (value == null)
                return null;

            if (typeObject == typeof(uint))
                return Convert(Convert<uint, string>(value));
            if (typeObject == typeof(int))
                return Convert(Convert<int, string>(value));
            if (typeObject == typeof(ushort))
                return Convert(Convert<ushort, string>(value));
            if (typeObject == typeof(short))
                return Convert(Convert<short, string>(value));
            if (typeObject == typeof(float))
                return Convert(Convert<float, string>(value));
            if (typeObject == typeof(ulong))
                return Convert(Convert<ulong, string>(value));
            if (typeObject == typeof(long))
                return Convert(Convert<long, string>(value));
            if (typeObject == typeof(double))
                return Convert(Convert<double, string>(value));

            return null;
        }

        /// <summary>
        /// Coerces the value to asType first and then encodes it, so 5.7 given as int is rounded by
        /// ChangeType to 6 and encoded as four bytes. The string branch encodes the value's text
        /// with code page 1251, and other types return null.
        /// </summary>
        public static byte[] Convert(this object value, Type asType)
        {
            if (value == null)
                return null;

            if (asType == typeof(uint))
                return Convert(Convert<uint, object>(value));
            if (asType == typeof(int))
                return Convert(Convert<int, object>(value));
            if (asType == typeof(ushort))
                return Convert(Convert<ushort, object>(value));
            if (asType == typeof(short))
                return Convert(Convert<short, object>(value));
            if (asType == typeof(float))
                return Convert(Convert<float, object>(value));
            if (asType == typeof(ulong))
                return Convert(Convert<ulong, object>(value));
            if (asType == typeof(long))
                return Convert(Convert<long, object>(value));
            if (asType == typeof(double))
                return Convert(Convert<double, object>(value));

            if (asType == typeof(string))
                return Convert(Convert<string, object>(value));

            return null;
        }
        /// <summary>
        /// Lazy iterator: nothing is read until the caller enumerates, so length and null errors
        /// surface at the ToArray call in Convert(byte[]).
        /// </summary>
        private static IEnumerable<ushort> ConvertToEnumerable(this byte[] obj)
        {
            for (int i = 0; i < obj.Length; i += 2)
                yield return BitConverter.ToUInt16(obj, i); ;
        }

        /// <summary>
        /// Reinterprets each byte as signed, so 200 becomes -56; a null array returns null.
        /// </summary>
        public static sbyte[] ConvertToSByte(this byte[] obj)
        {
            if (obj == null)
                return (null);

            return Array.ConvertAll(obj, a => (sbyte)a); ;
        }

        #endregion

        /// <summary>
        /// Two null arrays count as equal, and a null against a non-null array as unequal;
        /// otherwise arrays are equal when they have the same length and the same bytes in order.
        /// </summary>
        public static bool Compare(this byte[] a, byte[] b)
        {
            if (a == null && b == null)
                return true;

            if (a == null)
                return false;

            if (b == null)
                return false;

            return a.SequenceEqual(b);
        }

        /// <summary>
        /// Applies the same null rules as the byte overload to word arrays.
        /// </summary>
        public static bool Compare(this ushort[] a, ushort[] b)
        {
            if (a == null && b == null)
                return true;

            if (a == null)
                return false;

            if (b == null)
                return false;

            return a.SequenceEqual(b);
        }

        private static Encoding _Encoding;

        /// <summary>
        /// Exposes the code page 1251 instance used by every string conversion here, so callers can
        /// encode text the same way.
        /// </summary>
        public static Encoding Encoding
        {
            get
            {
                return _Encoding;
            }
        }

        /// <summary>
        /// Десириализует объект
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T Deserialize<T>(this byte[] data)
        {
            // Reads one object graph with BinaryFormatter from the start of data; the cast throws
            // InvalidCastException if the stored object is not a T.
            var binaryFormatter = new BinaryFormatter();

            using (var memoryStream = new MemoryStream(data))
            {
                return (T)binaryFormatter.Deserialize(memoryStream);
            }
        }

        /// <summary>
        /// Сериализует объект
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public static byte[] Serialize<T>(this T model)
        {
            // The model's type must be marked serializable for BinaryFormatter, otherwise
            // Serialize throws SerializationException.
            var binaryFormatter = new BinaryFormatter();

            using (var memoryStream = new MemoryStream())
            {
                binaryFormatter.Serialize(memoryStream, model);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Сериализует объект
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public static byte[] Serialize<T>(T model, Stream outputStream)
        {
            // The stream must be seekable and readable, because after writing the whole stream is
            // read back from position 0. Any bytes it held before the call are therefore included
            // in the result.
            var binaryFormatter = new BinaryFormatter();

            binaryFormatter.Serialize(outputStream, model);

            byte[] bytes = new byte[outputStream.Length];
            outputStream.Position = 0;
            outputStream.Read(bytes, 0, bytes.Length);

            return bytes;
        }

        /// <summary>
        /// Сериализует объект
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        public static async Task<byte[]> SerializeAsync<T>(T model, Stream outputStream)
        {
            // Serialization itself is synchronous; only the read-back from position 0 is awaited.
            // It has the same seekable-stream requirement as the synchronous overload and also
            // includes earlier content.
            var binaryFormatter = new BinaryFormatter();

            binaryFormatter.Serialize(outputStream, model);

            byte[] bytes = new byte[outputStream.Length];
            outputStream.Position = 0;

            await outputStream.ReadAsync(bytes, 0, bytes.Length);

            return bytes;
        }
    }
}
