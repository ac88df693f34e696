/*
 * Computes a 32-bit CRC over a byte array. Bytes are grouped into 32-bit words, and a trailing
 * partial group is zero-padded. Each word is XORed into the running value, which is then shifted
 * MSB-first 32 times with polynomial 0x04C11DB7. The value starts at 0xFFFFFFFF, and no final XOR
 * or bit reflection is applied.
 */
using System;
using System.Collections.Generic;

namespace Telecom.Flowmeter.Modbus.CustomServiceApp.Common
{
    internal class STMCrc
    {
        private const uint DefaultPolynomial = 0x04C11DB7;
        private const uint DefaultSeed = 0xffffffff;

        public uint CalculateHash(byte[] data)
        {
            uint crc = DefaultSeed;
            // An empty array yields no words, so the seed is returned unchanged.
            foreach (var item in ConvertToUintBuffer(data))
            {
                crc = CalculateWord(crc, item);
            }
            return crc;
        }

        private IEnumerable<uint> ConvertToUintBuffer(byte[] byteArray)
        {
            List<byte> uintBuffer = new List<byte>();
            int size = 32 / 8;
            foreach (byte item in byteArray)
            {
                uintBuffer.Add(item);
                if (uintBuffer.Count == size)
                {
                    // Words are assembled in machine byte order; a fresh list starts the next
                    // group.
                    yield return BitConverter.ToUInt32(uintBuffer.ToArray(), 0);
                    uintBuffer = new List<byte>();
                }
            }

            if (uintBuffer.Count > 0)
            {
                // Example: 5 bytes give one full word, then the fifth byte plus three zero bytes
                // form a second word.
                while (uintBuffer.Count % size != 0)
                {
                    uintBuffer.Add(new byte());
                }
                yield return BitConverter.ToUInt32(uintBuffer.ToArray(), 0);
            }
        }

        private uint CalculateWord(uint crc, uint data)
        {
            crc = crc ^ data;

            for (int i = 0; i < 32; i++)
            {
                // If the top bit is set, the shift drops it and the polynomial is XORed in;
                // otherwise only the shift occurs.
                if ((crc & 0x80000000) != 0)
                {
                    crc = (crc << 1) ^ DefaultPolynomial;
                }
                else
                {
                    crc = crc << 1;
                }
            }
            return crc;
        }

    }
}
