/*
 * Turns a boolean calibration outcome into the localized success or failure text for display. Any
 * other value, including null, passes through unchanged, and conversion back is not supported.
 */
using System;
using System.Windows.Data;
using Telecom.Flowmeter.Modules.Calibration.Properties;

namespace Telecom.Flowmeter.Modules.Calibration.Converters
{
    class ConvertCalibrationResult : IValueConverter
    {
        #region Implementation of IValueConverter
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                return ((bool)value) ? Resources.Success: Resources.Failure;
            }
            return value;
        }

        /// <summary>
        /// Throws on every call, so any binding that uses this converter must not write back to its
        /// source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
