/*
 * Turns an int binding value into Visible only when it equals the integer parsed from the string
 * converter parameter, and into Collapsed in every other case; the conversion works one way only.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.SurfaceSensors.Converters
{
    class VisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is int number))
            {
                return Visibility.Collapsed;
            }

            // For example, value 3 with parameter "3" gives Visible, and so does 0 with "0". A
            // non-int value, a missing parameter or a non-numeric parameter all give Collapsed.
            if (parameter is string paramString && int.TryParse(paramString, out int paramNumber))
            {
                return number == paramNumber ? Visibility.Visible : Visibility.Collapsed;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
