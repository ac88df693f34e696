using System;
using System.Globalization;

namespace Telecom.Flowmeter.Common.Converters
{
    internal static class ValueConversion
    {
        /// <summary>
        /// Converts to a concrete target type; an object target (a register wrapper's Value) keeps
        /// the value, since the wrapper converts it to the register's type itself.
        /// </summary>
        public static object ToTarget(object value, Type targetType, CultureInfo culture)
        {
            if (value == null || targetType == null || targetType == typeof(object) || targetType.IsInstanceOfType(value))
                return value;

            var type = Nullable.GetUnderlyingType(targetType) ?? targetType;
            return System.Convert.ChangeType(value, type, culture);
        }
    }
}
