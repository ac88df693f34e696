using NModbus;

namespace Telecom.Flowmeter.Services.Modbus.Services
{
    /// <summary>
    /// Define a Modbus service which is able to process the application of reading the custom Modbus 
    /// functions.
    /// </summary>
    public interface IReadCustomFunctionService : IModbusFunctionService
    {
        /// <summary>
        /// Builds a read request for a record of the given length in a device file.
        /// </summary>
        IModbusMessage CreateRequest(byte slaveAddress, ushort fileNumber, ushort recordNumber, ushort lengthFile);
    }
}
