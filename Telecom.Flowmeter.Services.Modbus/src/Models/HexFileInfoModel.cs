/*
 * Checks an Intel HEX firmware file as soon as the model is built. The file name must look like
 * start-end.hex, and its two numbers become the start and end addresses. The data bytes counted
 * from the file must fit within 20000 per address in that range and must be a multiple of four.
 * Any failure sets IsValid to false and rethrows, so the constructor itself throws and the caller
 * gets no instance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    public class HexFileInfoModel
    {
        private Regex _regexFileName;
        public HexFileInfoModel(FileInfo fileInfo)
        {
            FileInfo = fileInfo;
            // Both groups accept digits only, so 10-12.hex matches, while names with letters,
            // spaces or another extension fall through to the pattern error.
            _regexFileName = new Regex(@"^(?<StartAddress>\d+)\-(?<EndAddress>\d+)\.hex$");
            Init();
        }

        private void Init()
        {
            try
            {
                var match = _regexFileName.Match(FileInfo.Name);
                if (match.Success)
                {
                    // ushort.Parse throws on numbers above 65535, and the catch below turns that
                    // into an invalid model plus a rethrow.
                    StartAddress =  ushort.Parse(match.Groups["StartAddress"].Value);
                    EndAddress = ushort.Parse(match.Groups["EndAddress"].Value);
                    // Each address in the inclusive range allows 20000 bytes, so 10-12.hex allows
                    // (12 - 10 + 1) * 20000 = 60000; the long literal keeps the product 64-bit.
                    var MaxLenght = (EndAddress - StartAddress + 1) * 20000l;
                    // The stream is handed to FirmwareLenght, whose StreamReader using block
                    // disposes it.
                    if (FirmwareLenght(new FileStream(FileInfo.FullName, FileMode.Open, FileAccess.Read)) > MaxLenght)
                    {
                        throw new InvalidDataException(string.Format(Properties.Resources.FileSizeExceeds, FileInfo.Name));
                    }
                    IsValid = true;
                }
                else
                {
                    throw new InvalidDataException(string.Format(Properties.Resources.NotValidPattern,FileInfo.Name));
                }
            }
            catch (Exception ex)
            {
                IsValid = false;
                throw ex;
            }
        }

        /// <summary>
        /// Adds up data bytes only from lines that start with a colon and carry record type 00,
        /// taking each line's byte-count field; a line beginning :10000000 adds 16.
        /// </summary>
        private long FirmwareLenght(FileStream readingStream)
        {
            long size = 0;
            using (StreamReader sr = new StreamReader(readingStream))
            {
                while (!sr.EndOfStream)
                {
                    string line = sr.ReadLine();
                    if (line.StartsWith(":"))
                    {
                        // Characters 7 and 8 hold the record type, so records with any other type
                        // add nothing to the total.
                        if (int.Parse(line.Substring(7, 2), NumberStyles.HexNumber) == 0)
                        {
                            int ByteCount = int.Parse(line.Substring(1, 2), NumberStyles.HexNumber);
                            if (ByteCount != 0)
                            {
                                // Substring throws when a line holds fewer data characters than
                                // its count declares, and that exception reaches Init's catch.
                                var infoPart = line.Substring(9, ByteCount * 2);
                                var byteCountHex = 0;
                                // Adds ByteCount to size one unit at a time; with a count of 16
                                // the loop runs 16 times.
                                do
                                {
                                    byteCountHex += 1;
                                    size += 1;
                                }
                                while (byteCountHex < ByteCount);
                            }
                        }
                    }
                }
            }
            // A total of 18 bytes fails here, while 16 or 20 passes.
            if (size % 4 != 0)
                throw new FileFormatException(Properties.Resources.FirmWareMultiple4);
            return size;
        }


        public System.UInt16 EndAddress
        {
            get; private set;
        }
        public System.UInt16 StartAddress
        {
            get; private set;
        }
        public bool IsValid
        {
            get; private set;
        }
        public FileInfo FileInfo
        {
            get; set;
        }
    }
}
