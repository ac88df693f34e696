namespace Telecom.Flowmeter.Modules.Archives.CrcSTM32
{
    /// <summary>
    /// The CRC-32 of the device's microcontroller (STM32 CRC unit) that guards archive and event
    /// log records: polynomial 0x04C11DB7, seed 0xFFFFFFFF, no reflection, no final XOR, fed one
    /// 32-bit little-endian word at a time; a short tail word is padded with zeros.
    /// </summary>
    internal class CRC
    {
        private const uint Polynomial = 0x04C11DB7;
        private const uint Seed = 0xFFFFFFFF;

        /// <summary>
        /// CRC over the first <paramref name="length"/> bytes of <paramref name="data"/>.
        /// </summary>
        public uint CRC32table(byte[] data, int length)
        {
            uint crc = Seed;
            for (int i = 0; i < length; i += 4)
            {
                uint word = 0;
                for (int b = 0; b < 4 && i + b < length; b++)
                    word |= (uint)data[i + b] << (8 * b);
                crc ^= word;
                for (int bit = 0; bit < 32; bit++)
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ Polynomial : crc << 1;
            }
            return crc;
        }
    }
}
