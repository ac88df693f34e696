/*
 * Maps a DisplayMode to a bool for WPF bindings. Convert returns true when the value's text equals
 * the parameter's text, and ConvertBack turns true into the DisplayMode named by the parameter,
 * otherwise null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Telecom.Flowmeter.Design.BitStatus.Enums;

namespace Telecom.Flowmeter.Modules.Archives.Converters
{
    public class ConverterDisplayModeEnumToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString() == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
                return System.Enum.Parse(typeof(DisplayMode), parameter.ToString());
            return null;
        }
    }
}
