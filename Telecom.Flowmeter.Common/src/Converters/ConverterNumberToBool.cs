using System;
using System.Globalization;
using System.Windows.Data;

namespace Telecom.Flowmeter.Common.Converters
{
    /// <summary>
    /// Shows a numeric register value in a CheckBox: any non-zero value is checked. Back, a checked
    /// box gives 1 and an unchecked one 0, in the source property's type where that is known.
    /// </summary>
    public class ConverterNumberToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            return System.Convert.ToDouble(value, culture) != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool isChecked))
                return null;

            return ValueConversion.ToTarget(isChecked ? 1 : 0, targetType, culture);
        }
    }
}
