/*
 * Builds once, in a static constructor, the lists of values a user may pick for the device's
 * serial and register settings, each paired with a display label. Labels come from
 * DeviceValueConverter or the resources. SlaveModel and UartModel read these lists in their
 * getters to hide stored values that are not offered here.
 */
using System.Collections.Generic;
using System.Linq;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.Analog.Properties;

namespace Telecom.Flowmeter.Modules.Analog.DeviceSpecific
{
    internal static class SettingsDataCatalog
    {
        /// <summary>
        /// Static lists shared by every caller. Their setters are public, so replacing a list
        /// changes what the models' getters accept.
        /// </summary>
        public static List<ushort> BusAddresses { get; set; }
        public static List<ItemDescriptor<uint>> BaudRates { get; set; }
        public static List<ItemDescriptor<ushort>> Parities { get; set; }
        public static List<ItemDescriptor<ushort>> StopBits { get; set; }
        public static List<ItemDescriptor<ushort>> RegisterFormats { get; set; }
        public static List<ItemDescriptor<ushort>> CurrentOutputModes { get; set; }

        static SettingsDataCatalog()
        {
            BusAddresses = new List<ushort>();
            // Range(1, 247) yields the addresses 1 through 247 inclusive.
            Enumerable.Range(1, 247).ForEach(e => BusAddresses.Add((ushort)e));

            // Every rate here is one RawToBaudRate recognizes, so each label is the bare number,
            // never the Unknown text.
            BaudRates = new List<ItemDescriptor<uint>>
            {
                new ItemDescriptor<uint>(DeviceValueConverter.RawToBaudRate(9600), 9600),
                new ItemDescriptor<uint>(DeviceValueConverter.RawToBaudRate(14400), 14400),
                new ItemDescriptor<uint>(DeviceValueConverter.RawToBaudRate(19200), 19200),
                new ItemDescriptor<uint>(DeviceValueConverter.RawToBaudRate(38400), 38400),
                new ItemDescriptor<uint>(DeviceValueConverter.RawToBaudRate(57600), 57600),
                new ItemDescriptor<uint>(DeviceValueConverter.RawToBaudRate(115200), 115200),
                new ItemDescriptor<uint>(DeviceValueConverter.RawToBaudRate(128000), 128000)
            };

            Parities = new List<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.UartParityNone, 0),
                new ItemDescriptor<ushort>(Resources.UartParityEven, 1),
                new ItemDescriptor<ushort>(Resources.UartParityOdd, 2)
            };

            StopBits = new List<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.UartStopBitsOne, 1),
                new ItemDescriptor<ushort>(Resources.UartStopBitsTwo, 2)
            };

            RegisterFormats = new List<ItemDescriptor<ushort>>();
            // Range(49, 8) gives codes 49 to 56 and Range(65, 8) gives 65 to 72. These are exactly
            // the codes RawToDataType names, so no entry gets the Unknown label. The order of the
            // two calls sets the list order.
            Enumerable.Range(49, 8).ForEach(e => RegisterFormats.Add(new ItemDescriptor<ushort>(DeviceValueConverter.RawToDataType(e), (ushort)e)));
            Enumerable.Range(65, 8).ForEach(e => RegisterFormats.Add(new ItemDescriptor<ushort>(DeviceValueConverter.RawToDataType(e), (ushort)e)));

            CurrentOutputModes = new List<ItemDescriptor<ushort>>();
            // Codes 1, 2 and 3, labelled by RawToOutputMode. A code that does not convert to a
            // work mode is still listed, labelled with the Unknown text.
            Enumerable.Range(1, 3).ForEach(e => CurrentOutputModes.Add(new ItemDescriptor<ushort>(DeviceValueConverter.RawToOutputMode(e), (ushort)e)));
        }
    }
}
