namespace Telecom.Flowmeter.Services.Modbus.Security
{
    /// <summary>
    /// The CRC-32 the device's microcontroller computes over its firmware (STM32 CRC unit):
    /// polynomial 0x04C11DB7, seed 0xFFFFFFFF, no bit reflection and no final XOR, fed one 32-bit
    /// little-endian word at a time. Trailing bytes of an incomplete word are padded with zeros.
    /// </summary>
    internal class STMicroelectronicsCrc : ICalculateCrc
    {
        private const uint POLYNOMIAL = 0x04C11DB7;
        private const uint SEED = 0xFFFFFFFF;

        public uint CalculateHash(byte[] data)
        {
            return CalculateHash(SEED, data);
        }

        public uint CalculateHash(uint defaultSeed, byte[] data)
        {
            var crc = defaultSeed;
            for (var i = 0; i < data.Length; i += 4)
            {
                uint word = 0;
                for (var b = 0; b < 4 && i + b < data.Length; b++)
                    word |= (uint)data[i + b] << (8 * b);
                crc ^= word;
                for (var bit = 0; bit < 32; bit++)
                    crc = (crc & 0x80000000) != 0 ? (crc << 1) ^ POLYNOMIAL : crc << 1;
            }
            return crc;
        }
    }
}
