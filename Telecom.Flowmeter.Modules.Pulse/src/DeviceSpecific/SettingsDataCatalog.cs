/*
 * Builds, once in the static constructor, the lists of values that the pulse module's models
 * accept for bus address, baud rate, parity, stop bits, register format and pulse output mode.
 * Every list except bus addresses pairs a raw device number with a label taken from the module
 * resources or from DeviceValueConverter. SlaveModel and UartModel check their stored values
 * against these lists in their getters and report null for anything not found, so changing a list
 * here changes what those models expose.
 */
using System.Collections.Generic;
using System.Linq;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.Pulse.Properties;

namespace Telecom.Flowmeter.Modules.Pulse.DeviceSpecific
{
    /// <summary>
    ///     Provides the catalog data of the values accepted by the device settings.
    /// </summary>
    internal static class SettingsDataCatalog
    {
        #region Properties

        /// <summary>
        /// The setters are public, so other code can replace a list. The model getters read the
        /// current list on every call, so a replacement takes effect at once.
        /// </summary>
        public static List<ushort> BusAddresses
        {
            get;
            set;
        }

        public static List<ItemDescriptor<uint>> BaudRates
        {
            get;
            set;
        }

        public static List<ItemDescriptor<ushort>> Parities
        {
            get;
            set;
        }

        public static List<ItemDescriptor<ushort>> StopBits
        {
            get;
            set;
        }

        public static List<ItemDescriptor<ushort>> RegisterFormats
        {
            get;
            set;
        }

        public static List<ItemDescriptor<ushort>> PulseOutputModes
        {
            get;
            set;
        }
        #endregion

        #region Construction

        static SettingsDataCatalog()
        {
            BusAddresses = new List<ushort>();
            // Range(1, 247) yields 1 through 247 inclusive, so 0 and anything above 247 are not
            // valid addresses.
            Enumerable.Range(1, 247).ForEach(e => BusAddresses.Add((ushort)e));

            // Seven rates, from 9600 to 128000. The raw number is stored as the value, and
            // DeviceValueConverter.RawToBaudRate supplies the first argument for that same number.
            BaudRates = new List<ItemDescriptor<uint>>
            {
                new ItemDescriptor<uint>(
                    DeviceValueConverter.RawToBaudRate(9600),
                    9600)
                ,
                new ItemDescriptor<uint>(
                    DeviceValueConverter.RawToBaudRate(14400),
                    14400)
                ,
                new ItemDescriptor<uint>(
                    DeviceValueConverter.RawToBaudRate(19200),
                    19200)
                ,
                new ItemDescriptor<uint>(
                    DeviceValueConverter.RawToBaudRate(38400),
                    38400)
                ,
                new ItemDescriptor<uint>(
                    DeviceValueConverter.RawToBaudRate(57600),
                    57600)
                ,
                new ItemDescriptor<uint>(
                    DeviceValueConverter.RawToBaudRate(115200),
                    115200)
                ,
                new ItemDescriptor<uint>(
                    DeviceValueConverter.RawToBaudRate(128000),
                    128000)
                {

                },
            };

            // Parity codes 0, 1 and 2, matched against stored values by the Parity getters of the
            // models.
            Parities = new List<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.UartParityNone, (ushort)0),
                new ItemDescriptor<ushort>(Resources.UartParityEven, (ushort)1),
                new ItemDescriptor<ushort>(Resources.UartParityOdd, (ushort)2),
            };

            // Stop bit codes are 1 and 2 only; a stored 0 is not listed, so the StopBit getters
            // return null for it.
            StopBits = new List<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.UartStopBitsOne, (ushort)1),
                new ItemDescriptor<ushort>(Resources.UartStopBitsTwo, (ushort)2),
            };

            RegisterFormats = new List<ItemDescriptor<ushort>>();
            // Range(49, 8) adds 49 through 56, and the next block adds 65 through 72, giving
            // sixteen entries; 57 to 64 are not accepted.
            Enumerable.Range(49, 8).ForEach(e => RegisterFormats.Add(
                new ItemDescriptor<ushort>(DeviceValueConverter.RawToDataType(e), (ushort)e)
                ));
            Enumerable.Range(65, 8).ForEach(e => RegisterFormats.Add(
                new ItemDescriptor<ushort>(DeviceValueConverter.RawToDataType(e), (ushort)e)
                ));

            PulseOutputModes = new List<ItemDescriptor<ushort>>();
            // Output modes 1 to 4, each paired with what DeviceValueConverter.RawToOutputMode
            // gives for the same number.
            Enumerable.Range(1, 4).ForEach(e => PulseOutputModes.Add(
                new ItemDescriptor<ushort>(DeviceValueConverter.RawToOutputMode(e), (ushort) e)
                ));
        }
        #endregion
    }
}
