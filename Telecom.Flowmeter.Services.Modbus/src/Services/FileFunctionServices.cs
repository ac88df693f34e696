using System.Collections.Generic;
using NModbus;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.Message;

namespace Telecom.Flowmeter.Services.Modbus.Services
{
    /// <summary>
    /// Builds a "read file record" request (function 20): byte count, reference type 6, file
    /// number, record number and record length, each big-endian.
    /// </summary>
    public class ReadFileFunctionService : IReadCustomFunctionService
    {
        public byte FunctionCode => (byte)CustomServiceEnum.ReadFileService;

        public IModbusMessage CreateRequest(byte slaveAddress, ushort fileNumber, ushort recordNumber, ushort lengthFile)
        {
            var frame = new List<byte> { slaveAddress, FunctionCode, 7, 6 };
            frame.AddRange(BigEndian(fileNumber));
            frame.AddRange(BigEndian(recordNumber));
            frame.AddRange(BigEndian(lengthFile));
            var message = new ReadFileRequestMessage();
            message.Initialize(frame.ToArray());
            return message;
        }

        internal static byte[] BigEndian(ushort value) => new[] { (byte)(value >> 8), (byte)value };
    }

    /// <summary>
    /// Builds a "write file record" request (function 21): byte count, reference type 6, file
    /// number, record number, record length in registers, then the data (padded to whole
    /// registers).
    /// </summary>
    public class WriteFileFunctionService : IWriteCustomFunctionService
    {
        public byte FunctionCode => (byte)CustomServiceEnum.WriteFileService;

        public IModbusMessage CreateRequest(byte slaveAddress, ushort fileNumber, ushort recordNumber, byte[] frame)
        {
            var registers = (ushort)((frame.Length + 1) / 2);
            var data = new List<byte> { slaveAddress, FunctionCode, (byte)(7 + registers * 2), 6 };
            data.AddRange(ReadFileFunctionService.BigEndian(fileNumber));
            data.AddRange(ReadFileFunctionService.BigEndian(recordNumber));
            data.AddRange(ReadFileFunctionService.BigEndian(registers));
            data.AddRange(frame);
            if (frame.Length % 2 != 0)
                data.Add(0);
            var message = new WriteFileRequestMessage();
            message.Initialize(data.ToArray());
            return message;
        }
    }
}
