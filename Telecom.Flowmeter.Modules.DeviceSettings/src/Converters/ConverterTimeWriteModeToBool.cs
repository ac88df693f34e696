/*
 * Maps between a TimeWriteModeEnum value and a checked state: Convert compares the value's text
 * with the parameter, and ConvertBack parses the parameter into the enum only when checked.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Dialogs.DateTime;

    public class ConverterTimeWriteModeToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString() == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
            {
                return Enum.Parse(typeof(TimeWriteModeEnum), parameter.ToString());
            }

            // An unchecked state returns null rather than an enum value.
            return null;
        }
    }
}
