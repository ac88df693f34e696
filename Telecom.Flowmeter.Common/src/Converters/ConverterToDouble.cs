using System;
using System.Globalization;
using System.Windows.Data;

namespace Telecom.Flowmeter.Common.Converters
{
    /// <summary>
    /// Gives a Slider the register value as a double; back, the slider position goes to the source
    /// property's type where that is known.
    /// </summary>
    public class ConverterToDouble : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return 0d;

            return System.Convert.ToDouble(value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => ValueConversion.ToTarget(value, targetType, culture);
    }
}
