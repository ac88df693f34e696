/*
 * Turns a boolean calibration outcome into the localized Success or Failure text for WPF bindings.
 * Any value that is not a bool, null included, is returned unchanged, and converting back from
 * text throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Telecom.Flowmeter.Modules.ZeroSetting.Converters
{
    /// <summary>
    /// Конвертация результатов калибровки в текстовое представление.
    /// </summary>
    internal class ConvertCalibrationResult : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool isSuccess)
            {
                if (!isSuccess)
                    return Properties.Resources.Failure;
                else
                    return Properties.Resources.Success;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
