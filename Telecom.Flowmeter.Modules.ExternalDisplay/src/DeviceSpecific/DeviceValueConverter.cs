/*
 * Turns the raw numbers the external display stores for its settings into text for the screen.
 * Each method is a fixed lookup from code to label, using either plain strings or localized
 * resources. Any code outside a method's table falls back to the shared Unknown format and does
 * not throw.
 */
using Telecom.Flowmeter.Modules.ExternalDisplay.Properties;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.DeviceSpecific
{
    /// <summary>
    /// Maps the external display's raw setting codes to display labels. Unknown codes give
    /// Resources.Unknown followed by the raw number.
    /// </summary>
    internal static class DeviceValueConverter
    {
        /// <summary>
        /// Ordered by index: position 0 holds the rate for index 1.
        /// </summary>
        private static readonly uint[] BaudRates = { 9600, 14400, 19200, 38400, 57600, 115200, 128000 };

        /// <summary>
        /// Keeps the raw number in the text, so an unmapped code stays visible to the user.
        /// </summary>
        private static string Unknown(int raw) => $"{Resources.Unknown}: {raw}";

        /// <summary>
        /// Baud rate index 1 to 7, shown as the rate it stands for.
        /// </summary>
        public static string RawToBaudRate(ushort index)
        {
            // Example: index 3 gives BaudRates[2], which is "19200". Index 0 or 8 gives the
            // Unknown text with the number, and the range test keeps the array read in bounds.
            return index >= 1 && index <= BaudRates.Length ? BaudRates[index - 1].ToString() : Unknown(index);
        }

        public static string RawToDataType(int dataType)
        {
            switch (dataType)
            {
                // Data type codes start at 1, so 0 falls to the Unknown text.
                case 1: return "2-byte integer";
                case 2: return "4-byte integer";
                case 3: return "4-byte float";
                case 4: return "8-byte double";
                default: return Unknown(dataType);
            }
        }

        public static string RawToByteOrder(int byteOrder)
        {
            switch (byteOrder)
            {
                // The letters give the order in which the four bytes of a 4-byte value are stored.
                case 1: return "ABCD";
                case 2: return "CDAB";
                case 3: return "BADC";
                case 4: return "DCBA";
                default: return Unknown(byteOrder);
            }
        }

        public static string RawToLanguage(int language)
        {
            switch (language)
            {
                // Language codes start at 0, unlike the baud rate and data type codes.
                case 0: return Resources.LangRussian;
                case 1: return Resources.LangEnglish;
                default: return Unknown(language);
            }
        }

        public static string RawToDeviceType(int deviceType)
        {
            switch (deviceType)
            {
                // Code 0 is a known value with its own label, not an unknown code.
                case 0: return Resources.DeviceTypeUndefined;
                case 1: return Resources.DeviceTypeRentera100;
                case 2: return Resources.DeviceTypeRentera100H;
                case 3: return Resources.DeviceTypeRentera600;
                case 4: return Resources.DeviceTypeRentera600H;
                case 5: return Resources.DeviceTypeRentera700;
                case 6: return Resources.DeviceTypeRentera700H;
                default: return Unknown(deviceType);
            }
        }

        public static string RawToModbusMode(int modbusMode)
        {
            switch (modbusMode)
            {
                case 0: return "RTU";
                case 1: return "ASCII";
                default: return Unknown(modbusMode);
            }
        }

        public static string RawToOnOffOption(int option)
        {
            switch (option)
            {
                // Only 0 and 1 are mapped; any other value is shown as unknown rather than being
                // taken as on.
                case 0: return Resources.OptionOff;
                case 1: return Resources.OptionOn;
                default: return Unknown(option);
            }
        }
    }
}
