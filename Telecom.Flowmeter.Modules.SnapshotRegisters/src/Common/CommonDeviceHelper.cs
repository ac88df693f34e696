/*
 * Answers whether a register code is one of a fixed set of communication-setting codes, by a
 * lookup in one static array.
 */
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Common
{
    /// <summary>
    /// Register codes of the device's own communication settings (port address, speed, parity,
    /// stop bits, network): writing them can cut the link the program talks over.
    /// </summary>
    internal static class CommonDeviceHelper
    {
        /// <summary>
        /// Holds 25 codes: protocol, address and config of the three serial ports; Ethernet
        /// addressing, IP, mask and gateway; base address, baud rate, parity and stop bits of the
        /// slave, RS232 and RS485 groups. A code left out of this list counts as not communication.
        /// </summary>
        private static readonly RegisterCodeEnum[] CommunicationCodes =
        {
            RegisterCodeEnum.Field_RS485Port1Protocol, RegisterCodeEnum.Field_RS485Port1Address, RegisterCodeEnum.Field_RS485Port1Config,
            RegisterCodeEnum.Field_RS485Port2Protocol, RegisterCodeEnum.Field_RS485Port2Address, RegisterCodeEnum.Field_RS485Port2Config,
            RegisterCodeEnum.Field_UARTPort1Protocol, RegisterCodeEnum.Field_UARTPort1Address, RegisterCodeEnum.Field_UARTPort1Config,
            RegisterCodeEnum.Field_EthernetPort1Addressing, RegisterCodeEnum.Field_EthernetPort1StaticIP,
            RegisterCodeEnum.Field_EthernetPort1NetMask, RegisterCodeEnum.Field_EthernetPort1Gateway,
            RegisterCodeEnum.BaseAddress, RegisterCodeEnum.BaudRateSlave, RegisterCodeEnum.ParitySlave, RegisterCodeEnum.StopBitsSlave,
            RegisterCodeEnum.BaseAddressRS232, RegisterCodeEnum.BaudRateRS232, RegisterCodeEnum.ParityRS232, RegisterCodeEnum.StopBitsRS232,
            RegisterCodeEnum.BaseAddressRS485, RegisterCodeEnum.BaudRateRS485, RegisterCodeEnum.ParityRS485, RegisterCodeEnum.StopBitsRS485
        };

        /// <summary>
        /// A null code returns false at once; otherwise Enumerable.Contains scans the array for the
        /// value.
        /// </summary>
        public static bool IsCommunication(RegisterCodeEnum? code) => code != null && CommunicationCodes.Contains(code.Value);
    }
}
