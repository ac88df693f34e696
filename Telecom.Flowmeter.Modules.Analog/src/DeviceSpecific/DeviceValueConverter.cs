/*
 * Turns raw register values from the analog device into display strings, serial-port enums and
 * status bit flags. Each method is independent and switches on the raw number. The string
 * converters fall back to the localized Unknown label followed by the raw value. The enum
 * converters instead throw on unlisted values. SettingsDataCatalog calls these converters to label
 * its selectable items.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.Analog.Enums;
using Telecom.Flowmeter.Modules.Analog.Properties;

namespace Telecom.Flowmeter.Modules.Analog.DeviceSpecific
{
    internal static class DeviceValueConverter
    {
        /// <summary>
        /// Status flags that RawToBitMask returns for a work mode, one bit each: bit 16 gives
        /// 0x10000, bit 18 gives 0x40000, bit 19 gives 0x80000 and bit 20 gives 0x100000.
        /// </summary>
        public const ulong CustomStatusWorkModeOperating = 0x1ul << 16;
        public const ulong CustomStatusWorkModeTesting = 0x1ul << 18;
        public const ulong CustomStatusWorkModeSleep = 0x1ul << 19;
        public const ulong CustomStatusSlaveSentErrorCode = 0x1ul << 20;


        /// <summary>
        /// Each listed rate comes back as its plain decimal digits, so 9600 gives "9600". Any other
        /// rate, such as 4800, gives the Unknown label, a colon and the number.
        /// </summary>
        public static string RawToBaudRate(uint baudRate)
        {
            switch (baudRate)
            {
                case 9600:
                case 14400:
                case 19200:
                case 38400:
                case 57600:
                case 115200:
                case 128000:
                    return baudRate.ToString();
                default:
                    return $"{Resources.Unknown}: {baudRate}";
            }
        }
        /// <summary>
        /// Returns 0 when no mode is given, when the integer does not convert to
        /// AnalogWorkModeEnum, or when it converts to a mode with no flag below.
        /// </summary>
        public static ulong RawToBitMask(int? workMode)
        {
            if (!workMode.HasValue)
                return 0ul;

            if (!workMode.Value.TryConvertToEnum(out AnalogWorkModeEnum modeEnum))
                return 0ul;

            if (modeEnum == AnalogWorkModeEnum.Operating)
                return CustomStatusWorkModeOperating;

            if (modeEnum == AnalogWorkModeEnum.Testing)
                return CustomStatusWorkModeTesting;

            if (modeEnum == AnalogWorkModeEnum.Sleep)
                return CustomStatusWorkModeSleep;
            return 0ul;
        }
        /// <summary>
        /// Codes 49 to 56 describe formats read with command 3, and codes 65 to 72 describe the
        /// same eight formats read with command 4. The letters give the byte order, so CDAB swaps
        /// the two 16-bit halves of a 4-byte value.
        /// </summary>
        public static string RawToDataType(int dataType)
        {
            switch (dataType)
            {
                case 49:
                    return "2-byte, signed, command 3";
                case 50:
                    return "2-byte, unsigned, command 3";
                case 51:
                    return "4-byte, long (ABCD), command 3";
                case 52:
                    return "4-byte, long (CDAB), command 3";
                case 53:
                    return "4-byte, float (ABCD), command 3";
                case 54:
                    return "4-byte, float (CDAB), command 3";
                case 55:
                    return "8-byte, double (ABCDEFGH), command 3";
                case 56:
                    return "8-byte, double (GHEFCDAB), command 3";

                case 65:
                    return "2-byte, signed, command 4";
                case 66:
                    return "2-byte, unsigned, command 4";
                case 67:
                    return "4-byte, long (ABCD), command 4";
                case 68:
                    return "4-byte, long (CDAB), command 4";
                case 69:
                    return "4-byte, float (ABCD), command 4";
                case 70:
                    return "4-byte, float (CDAB), command 4";
                case 71:
                    return "8-byte, double (ABCDEFGH), command 4";
                case 72:
                    return "8-byte, double (GHEFCDAB), command 4";
                default:
                    return $"{Resources.Unknown}: {dataType}";
            }
        }
        /// <summary>
        /// Reuses AnalogWorkModeEnum for the output mode. A value that does not convert, or
        /// converts to a mode not listed, gives the Unknown text with the raw number.
        /// </summary>
        public static string RawToOutputMode(int outputMode)
        {
            if (!outputMode.TryConvertToEnum(out AnalogWorkModeEnum modeEnum))
                return $"{Resources.Unknown}: {outputMode}";

            switch (modeEnum)
            {
                case AnalogWorkModeEnum.Operating:
                    return Resources.OutputModeOperating;
                case AnalogWorkModeEnum.Testing:
                    return Resources.OutputModeTesting;
                case AnalogWorkModeEnum.Sleep:
                    return Resources.OutputModeSleep;
                default:
                    return $"{Resources.Unknown}: {outputMode}";
            }
        }

        /// <summary>
        /// Display text for the raw stop-bit count. Only 1 and 2 have labels.
        /// </summary>
        public static string RawToStopBit(int stopBit)
        {
            switch (stopBit)
            {
                case 1:
                    return Resources.UartStopBitsOne;
                case 2:
                    return Resources.UartStopBitsTwo;
                default:
                    return $"{Resources.Unknown}: {stopBit}";
            }
        }
        public static string RawToParity(int parity)
        {
            switch (parity)
            {
                case 0:
                    return Resources.UartParityNone;
                case 1:
                    return Resources.UartParityEven;
                case 2:
                    return Resources.UartParityOdd;
                default:
                    return $"{Resources.Unknown}: {parity}";
            }
        }

        /// <summary>
        /// Serial-port counterpart of RawToStopBit for the same raw codes 1 and 2. Any other value
        /// throws instead of returning text.
        /// </summary>
        public static StopBits RawToStopBitEnum(ushort stopBit)
        {
            switch (stopBit)
            {
                case 1:
                    return StopBits.One;
                case 2:
                    return StopBits.Two;
                default:
                    throw new System.NotImplementedException(nameof(stopBit));
            }
        }
        /// <summary>
        /// Raw parity codes differ from the numbering of System.IO.Ports.Parity, where Odd is 1 and
        /// Even is 2. The switch therefore maps each code explicitly: raw 1 gives Parity.Even,
        /// where a plain cast would give Odd. Other values throw.
        /// </summary>
        public static Parity RawToParityEnum(ushort parity)
        {
            switch (parity)
            {
                case 0:
                    return Parity.None;
                case 1:
                    return Parity.Even;
                case 2:
                    return Parity.Odd;
                default:
                    throw new System.NotImplementedException(nameof(parity));
            }
        }
    }
}
