/*
 * Converts a DeviceInformationStatus into an integer level for bindings (Notify 1, Warning 2,
 * Critical 3, Undefined 4); non-status input yields null, and converting back always throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Modules.OperationPanel.Converters
{
    public class DeviceIntegrityToStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or any value that is not a DeviceInformationStatus fails this type test, so
            // the binding receives null instead of a level.
            if (value is DeviceInformationStatus == false)
                return null;

            var @state = (DeviceInformationStatus)value;

            switch (@state)
            {
                case DeviceInformationStatus.Undefined:
                    // Undefined maps to the highest level, 4, and Notify to the lowest, 1.
                    return 4;
                case DeviceInformationStatus.Notify:
                    return 1;
                case DeviceInformationStatus.Critical:
                    return 3;
                case DeviceInformationStatus.Warning:
                    return 2;
                // An enum value outside the four named members, such as a cast integer, reaches
                // this branch and throws instead of returning a level.
                default:
                    throw new NotImplementedException();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
