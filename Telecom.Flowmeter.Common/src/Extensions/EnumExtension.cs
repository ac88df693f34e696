using System;

namespace Telecom.Flowmeter.Common.Extensions
{
    public static class EnumExtension
    {
        /// <summary>
        /// Converts a raw device value to a member of TEnum; false (and default) when TEnum has no
        /// member with that value.
        /// </summary>
        public static bool TryConvertToEnum<TEnum>(this int value, out TEnum result) where TEnum : struct, Enum
        {
            var candidate = (TEnum)Enum.ToObject(typeof(TEnum), value);
            if (Enum.IsDefined(typeof(TEnum), candidate))
            {
                result = candidate;
                return true;
            }

            result = default(TEnum);
            return false;
        }
    }
}
