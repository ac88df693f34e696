/*
 * A binding converter that returns true when the bound value is null and false otherwise.
 * ConvertBack throws NotSupportedException, so it works only in one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telecom.Flowmeter.Design.Converters
{
    class IsNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) 
            => throw new NotSupportedException();
    }
}
