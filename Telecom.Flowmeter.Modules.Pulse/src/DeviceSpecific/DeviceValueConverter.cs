/*
 * Turns raw pulse module setting values into display text or System.IO.Ports enums. The text
 * methods do not throw for unrecognized values; they fall back to the Unknown text instead. The
 * two enum methods are ushort extensions and throw NotImplementedException for any value outside
 * their table.
 */
using System;
using System.IO.Ports;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.Pulse.Composition.Settings;
using Telecom.Flowmeter.Modules.Pulse.Properties;

namespace Telecom.Flowmeter.Modules.Pulse.DeviceSpecific
{
    /// <summary>
    /// Display texts of the raw setting codes of the pulse module; unknown codes read as
    /// Resources.Unknown followed by the raw value.
    /// </summary>
    internal static class DeviceValueConverter
    {
        /// <summary>
        /// Seven rates are recognized and shown as the bare number. For example, 4800 is not in the
        /// list, so it gives the Unknown text followed by ": 4800".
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
        /// Codes 49 to 56 and 65 to 72 list the same eight formats for commands 3 and 4, so
        /// matching entries differ by 16; for example, 53 and 69 are both float ABCD.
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

        public static string RawToOutputMode(int outputMode)
        {
            // Two cases fall back to the Unknown text: values that do not convert to
            // PulseWorkModeEnum, and enum members without a case below.
            if (!outputMode.TryConvertToEnum(out PulseWorkModeEnum modeEnum))
                return $"{Resources.Unknown}: {outputMode}";

            switch (modeEnum)
            {
                case PulseWorkModeEnum.OperatingPhaseShift:
                    return Resources.OutputModeOperatingPhaseShift;
                case PulseWorkModeEnum.OperatingSeparateOutputs:
                    return Resources.OutputModeOperatingSeparateOutputs;
                case PulseWorkModeEnum.Testing:
                    return Resources.OutputModeTesting;
                case PulseWorkModeEnum.Sleep:
                    return Resources.OutputModeSleep;
                default:
                    return $"{Resources.Unknown}: {outputMode}";
            }
        }
    
        /// <summary>
        /// Only 1 and 2 map; every other value, including 0, throws with the parameter name as the
        /// message.
        /// </summary>
        public static StopBits RawToStopBitEnum(this ushort stopBit)
        {
            switch (stopBit)
            {
                case 1:
                    return StopBits.One;
                case 2:
                    return StopBits.Two;
                default:
                    throw new NotImplementedException(nameof(stopBit));
            }
        }

        /// <summary>
        /// The device numbers parity differently from the Parity enum, where Odd is 1 and Even is
        /// 2. A plain cast would therefore swap them: here 1 means Even.
        /// </summary>
        public static Parity RawToParityEnum(this ushort parity)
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
