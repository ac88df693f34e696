/*
 * Turns raw serial-port setting codes read from a device into either localized display text or
 * System.IO.Ports enums. The text converters fall back to the Unknown resource followed by the raw
 * value for codes they do not recognise, while the enum converters throw NotImplementedException
 * instead.
 */
using System;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using Telecom.Flowmeter.Modules.Splitter.Properties;

namespace Telecom.Flowmeter.Modules.Splitter.DeviceSpecific
{
    internal static class DeviceValueConverter
    {
        public static string RawToBaudRate(uint baudRate)
        {
            // Only the listed standard rates are echoed as plain numbers; for example 4800 yields
            // the Unknown resource followed by ": 4800".
            switch (baudRate)
            {
                case 9600:
                case 14400:
                case 19200:
                case 38400:
                case 57600:
                case 115200:
                case 128000:
                    return $"{baudRate}";
                default:
                    return $"{Resources.Unknown}: {baudRate}";
            }
        }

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
            // Raw codes are 0 none, 1 even, 2 odd, which differs from the Parity enum's own
            // numbering (Odd is 1, Even is 2), so the mapping must stay explicit rather than cast.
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

        public static StopBits RawToStopBitEnum(ushort stopBit)
        {
            switch (stopBit)
            {
                case 1:
                    return StopBits.One;
                case 2:
                    return StopBits.Two;
                default:
                    // Codes other than 1 and 2, including 0, throw, so callers needing a StopBits
                    // value must handle the exception.
                    throw new NotImplementedException(nameof(stopBit));
            }
        }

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
                        throw new NotImplementedException(nameof(parity));
                }
            }
        }
}
