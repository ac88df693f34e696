using System;
using System.Globalization;
using System.Windows.Data;

namespace Telecom.Flowmeter.Common.Converters
{
    /// <summary>
    /// Passes a register value to a ComboBox whose items are ItemDescriptor entries selected by
    /// their Value; back, the selected Value goes to the source property's type where that is
    /// known.
    /// </summary>
    public class ConverterItemDescriptor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => ValueConversion.ToTarget(value, targetType, culture);
    }
}
