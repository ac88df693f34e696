using System.Linq;
using Telecom.Flowmeter.Services.Modbus.Security;

namespace Telecom.Flowmeter.Modules.EventLog.CRCSTM32
{
    /// <summary>
    /// The CRC-32 of the device's microcontroller (STM32 CRC unit) that guards archive and event
    /// log records, computed by the Modbus service's STMicroelectronicsCrc.
    /// </summary>
    internal class CRC
    {
        /// <summary>
        /// CRC over the first <paramref name="length"/> bytes of <paramref name="data"/>.
        /// </summary>
        public uint CRC32table(byte[] data, int length) =>
            new STMicroelectronicsCrc().CalculateHash(data.Take(length).ToArray());
    }
}
