/*
 * Builds a short Base64 code from a device serial number and a 32-bit value. The serial number's
 * eight bytes are hashed with STMCrc, and the four hash bytes are followed by the four bytes of
 * methodologies. All eight bytes are XORed with one key byte taken from baseTable, and that key
 * byte is prepended. The resulting nine bytes encode to 12 Base64 characters with no padding. A
 * shared static counter picks the key byte and advances on each call, so repeated calls with the
 * same inputs give different strings.
 */
using System;
using System.Linq;
using System.Text;

namespace Telecom.Flowmeter.Modbus.CustomServiceApp.Common
{
    internal static class ConvertToBase64
    {
        /// <summary>
        /// Index of the baseTable entry used as the next key byte; Encoder keeps it within 0 to 63,
        /// matching the table's 64 entries.
        /// </summary>
        public static byte _vector = 0x00;

        public static string Encoder(ulong serialNumber, uint methodologies)
        {
            var stmcrc = new STMCrc();

            // Both BitConverter calls use the machine's byte order, so the eight bytes are hash
            // bytes then methodologies bytes in that order.
            byte[] abyte = BitConverter.GetBytes(stmcrc.CalculateHash(BitConverter.GetBytes(serialNumber))).
                Concat(BitConverter.GetBytes(methodologies)).ToArray();

            // The key byte is the character code of the selected table entry, narrowed to a byte.
            byte[] vectorArray = new byte[1] { (byte)baseTable[_vector] };

            for (int i = 0; i < abyte.Length; i++)
            {
                abyte[i] = (byte)(abyte[i] ^ vectorArray[0]);
            }

            // The key is sent in clear as the first byte so the other eight can be XORed back with
            // it.
            byte[] finalByte = vectorArray.Concat(abyte).ToArray();

            _vector++;

            // Wraps after the last table entry, e.g. 63 becomes 64 and then resets to 0.
            if (_vector == 64)
            {
                _vector = 0x00;
            }
            return Convert.ToBase64String(finalByte);
        }


        private static string CustomBase64Encoder(byte[] data)
        {
            var binaryData = data.Select(e => Convert.ToString(e, 2).PadLeft(8, '0'));

            int numOfLettersBinary = binaryData.Count();
            string equalSign = numOfLettersBinary % 3 == 1 ? "==" : numOfLettersBinary % 3 == 2 ? "=" : "";
            string allBytes = string.Join("", binaryData);

            int numOfBytes = allBytes.Count();
            int rest = numOfBytes % 6;

            var res = Enumerable.Range(0, numOfBytes / 6)
            .Select(e => allBytes.Substring(e * 6, 6)).ToList();
            if (rest != 0)
            {
                res.Add(allBytes.Substring((numOfBytes / 6) * 6, rest).PadRight(6, '0'));
            }

            var index = res.Select(e => baseTable[Convert.ToByte(e, 2)]);
            var indexStr = string.Join("", index);

            return indexStr + equalSign;
        }

        private static readonly char[] baseTable = new char[]
        {
            'y', 'J', 'C', 'z', '4', 'D', 'E', '7', 'F', 'c', 'j', 'L', 'M', 'N', 'I', 'K',
            'V', 'W', 'Q', 'b', 'd', 'U', 'G', 'H', 'X', 'A', 'Y', 'Z', 'e', 'f', 'q', 'k',
            'l', 'B', 'w', 'x', 'm', '9', 'n', 'o', 'p', 'r', 's', 't', 'u', 'v', '0', '1',
            'S', 'T', 'a', '3', 'g', '2', 'h', 'i', '5', 'R', '6', '+', '8', 'O', 'P', '/'
        };
    }
}
