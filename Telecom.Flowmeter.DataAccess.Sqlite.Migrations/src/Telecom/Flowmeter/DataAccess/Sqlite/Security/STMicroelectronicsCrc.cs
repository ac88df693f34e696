/*
 * Computes a 32-bit CRC over a byte array with the standard CRC-32 polynomial. The data is fed in
 * one 32-bit word at a time, most significant bit first, with no bit reflection and no final XOR.
 * DataBaseMigration passes an instance to FirmWaresMigration.
 */
using System;
using System.Collections.Generic;

namespace Telecom.Flowmeter.DataAccess.Sqlite.Security
{
    internal class STMicroelectronicsCrc : ICalculateCrc
    {
        private const uint DefaultPolynomial = 0x04C11DB7;

        /// <summary>
        /// Start value used by the one-argument overload.
        /// </summary>
        private const uint DefaultSeed = 0xFFFFFFFF;

        public uint CalculateHash(byte[] data)
        {
            var crc = DefaultSeed;

            var hashBuffer = ConvertToUintBuffer(data);

            foreach (var buffer in hashBuffer)
            {
                crc = CalculateWord(crc, buffer);
            }

            return crc;
        }

        /// <summary>
        /// Same as the overload above but with a caller-supplied start value. A checksum can be
        /// continued over chunks by passing the previous result, provided each earlier chunk's
        /// length is a multiple of 4, because a partial last word is zero-padded.
        /// </summary>
        public uint CalculateHash(uint defaultSeed,byte[] data)
        {
            var crc = defaultSeed;

            var hashBuffer = ConvertToUintBuffer(data);

            foreach (var buffer in hashBuffer)
            {
                crc = CalculateWord(crc, buffer);
            }

            return crc;
        }

        /// <summary>
        /// Packs the bytes into words with BitConverter, which reads in host byte order
        /// (little-endian on x86). A trailing group of 1–3 bytes is padded with zeros: for 5 bytes
        /// the words are bytes 0–3, then byte 4 followed by three zero bytes. An empty array yields
        /// no words, so CalculateHash returns the seed unchanged.
        /// </summary>
        private IEnumerable<uint> ConvertToUintBuffer(byte[] byteArray)
        {
            var listByte = new List<byte>();

            var size = 4;

            foreach (var byteItem in byteArray)
            {
                listByte.Add(byteItem);

                if (listByte.Count == size)
                {
                    yield return BitConverter.ToUInt32(listByte.ToArray(), 0);

                    listByte = new List<byte>();
                }
            }

            if (listByte.Count > 0)
            {
                while (listByte.Count % size != 0)
                {
                    listByte.Add(0);
                }

                yield return BitConverter.ToUInt32(listByte.ToArray(), 0);
            }
        }

        /// <summary>
        /// XORs the whole word into the register, then does 32 shift steps. When the top bit is set
        /// before a shift, the polynomial is XORed in after it.
        /// </summary>
        private uint CalculateWord(uint crc, uint data)
        {
            crc ^= data;

            for (var i = 0; i < 32; i++)
            {
                if ((crc & 0x80000000) != 0)
                {
                    crc = (crc << 1) ^ DefaultPolynomial;
                }
                else
                {
                    crc <<= 1;
                }
            }

            return crc;
        }
    }
}
