using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.Reports.Reader
{
    /// <summary>
    /// Reads the general information report block of a device: the report file (40000) from its
    /// first record, the file the saving settings screen reads and writes. Only the members the
    /// general information screen calls. The dictionary holds the fields whose place in the block
    /// the saving settings screen gives (identification name, serial numbers, company, address,
    /// city, country, ray configuration code, the two sensor serials of each ray); the block's
    /// other fields are placed nowhere in the project, so their keys are absent and their cells
    /// stay empty.
    /// </summary>
    internal class DataReader
    {
        private const ushort FileReport = 40000;
        private const int HeaderBytes = 5;
        private const int RegistersPerRead = 100;
        /// <summary>Register of the first ray's block; each ray's block is 18 registers long.</summary>
        private const int AddressRay1 = 234;
        private const int RayBlock = 18;

        private readonly IModbus _modbus;
        private readonly INotificationService _notification;

        public DataReader(IModbus modbus, INotificationService notification)
        {
            _modbus = modbus;
            _notification = notification;
            Serial = modbus?.ConnectedDevice?.Device?.DisplaySerialNumber ?? "";
        }

        /// <summary>Serial number of the connected device, printed on the saved report.</summary>
        public string Serial { get; }

        /// <summary>
        /// Length of the report block in registers: up to register 402, whose low byte (804) is the
        /// last one the general information screen reads.
        /// </summary>
        public int LenghtReport => 403;

        /// <summary>
        /// The block's bytes without the replies' headers; a reply shorter than asked fails the read.
        /// </summary>
        public async Task<byte[]> ReadReportFromDevice()
        {
            var data = new byte[LenghtReport * 2];
            for (int record = 0; record < LenghtReport; record += RegistersPerRead)
            {
                int count = Math.Min(RegistersPerRead, LenghtReport - record);
                var reply = await _modbus.ReadFileAsync1(FileReport, (uint)record, (uint)count);
                if (!reply.IsSuccess || reply.Result.Length < HeaderBytes + count * 2)
                    throw new InvalidOperationException(Properties.Resources.MesUpdateFirmware);
                Array.Copy(reply.Result, HeaderBytes, data, record * 2, count * 2);
            }
            return data;
        }

        public Dictionary<string, string> CreateDictionary(byte[] data)
        {
            var result = new Dictionary<string, string>
            {
                ["IdName"] = Text(data, 0, 10),
                ["Serial"] = BitConverter.ToUInt32(data, 10).ToString(),
                ["SerialBOI"] = BitConverter.ToUInt32(data, 14).ToString(),
                ["SerialMeasure"] = BitConverter.ToUInt32(data, 18).ToString(),
                ["Company"] = Text(data, 22, 100),
                ["Address"] = Text(data, 122, 100),
                ["City"] = Text(data, 222, 100),
                ["Country"] = Text(data, 322, 100),
                ["ConfigRays"] = BitConverter.ToUInt16(data, 446).ToString(),
            };
            for (int i = 1; i <= 8; i++)
            {
                int offset = (AddressRay1 + (i - 1) * RayBlock) * 2;
                result[$"Ray{i}Serial1A"] = BitConverter.ToUInt32(data, offset).ToString();
                result[$"Ray{i}Serial1B"] = BitConverter.ToUInt32(data, offset + 4).ToString();
            }
            return result;
        }

        /// <summary>Text as the saving settings screen reads it: Default encoding, NULs dropped.</summary>
        private static string Text(byte[] data, int offset, int length) =>
            Encoding.Default.GetString(data, offset, length).Replace("\0", "");
    }
}
