/*
 * Builds once, on first use, the lists of choices for the display's communication and general
 * settings, each pairing a label with its raw code. Most code ranges are generated with
 * Enumerable.Range and labeled through DeviceValueConverter. Parity and stop bits are instead
 * written out with Resources labels. Unlike ScreenDataCatalog, the properties have public setters
 * and hold plain mutable lists, so any caller can replace or edit them for the whole process.
 */
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.ExternalDisplay.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.DeviceSpecific
{
    /// <summary>
    /// Статический класс, инкапсулирующий статические коллекции значений, используемые в качестве параметров конфигурации экрана
    /// </summary>
    internal static class SettingsDataCatalog
    {
        public static List<ushort> BusAddresses { get; set; }
        public static List<ItemDescriptor<ushort>> BaudRates { get; set; }
        public static List<ItemDescriptor<ushort>> Parities { get; set; }
        public static List<ItemDescriptor<ushort>> StopBits { get; set; }
        public static List<ItemDescriptor<ushort>> ByteOrders { get; set; }
        public static List<ItemDescriptor<ushort>> Languages { get; set; }
        public static List<ItemDescriptor<ushort>> DeviceTypes { get; set; }
        public static List<ItemDescriptor<ushort>> ModbusModes { get; set; }
        public static List<ItemDescriptor<ushort>> OnOffOptions { get; set; }

        static SettingsDataCatalog()
        {
            // Enumerable.Range(1, 247) yields 247 plain numbers, 1 through 247, with no labels.
            BusAddresses = new List<ushort>();
            Enumerable.Range(1, 247).ForEach(e => BusAddresses.Add((ushort)e));

            BaudRates = new List<ItemDescriptor<ushort>>();
            // Codes 1 through 7. Unlike the other generated lists, the converter here receives the
            // value already cast to ushort.
            Enumerable.Range(1, 7).ForEach(e => BaudRates.Add(new ItemDescriptor<ushort>(DeviceValueConverter.RawToBaudRate((ushort)e), (ushort)e)));

            // Parity codes start at 0, so each code equals its list index. Stop-bit codes start at
            // 1, so each is its index plus one.
            Parities = new List<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.UartParityNone, (ushort)0),
                new ItemDescriptor<ushort>(Resources.UartParityEven, (ushort)1),
                new ItemDescriptor<ushort>(Resources.UartParityOdd, (ushort)2)
            };

            StopBits = new List<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.UartStopBitsOne, (ushort)1),
                new ItemDescriptor<ushort>(Resources.UartStopBitsTwo, (ushort)2)
            };

            ByteOrders = new List<ItemDescriptor<ushort>>();
            // Codes 1 through 4, starting at 1 like ScreenDataCatalog.DataTypes.
            Enumerable.Range(1, 4).ForEach(e => ByteOrders.Add(new ItemDescriptor<ushort>(DeviceValueConverter.RawToByteOrder(e), (ushort)e)));

            Languages = new List<ItemDescriptor<ushort>>();
            // Range(0, 2) yields only 0 and 1.
            Enumerable.Range(0, 2).ForEach(e => Languages.Add(new ItemDescriptor<ushort>(DeviceValueConverter.RawToLanguage(e), (ushort)e)));

            DeviceTypes = new List<ItemDescriptor<ushort>>();
            // Range(0, 7) yields seven codes, 0 through 6, because the second argument is a count,
            // not an end value.
            Enumerable.Range(0, 7).ForEach(e => DeviceTypes.Add(new ItemDescriptor<ushort>(DeviceValueConverter.RawToDeviceType(e), (ushort)e)));

            ModbusModes = new List<ItemDescriptor<ushort>>();
            // Two modes, codes 0 and 1.
            Enumerable.Range(0, 2).ForEach(e => ModbusModes.Add(new ItemDescriptor<ushort>(DeviceValueConverter.RawToModbusMode(e), (ushort)e)));

            OnOffOptions = new List<ItemDescriptor<ushort>>();
            // Two options, codes 0 and 1, each labeled by RawToOnOffOption.
            Enumerable.Range(0, 2).ForEach(e =>OnOffOptions.Add(new ItemDescriptor<ushort>(DeviceValueConverter.RawToOnOffOption(e), (ushort)e)));

        }
    }
}
