using NModbus;

namespace Telecom.Flowmeter.Services.Modbus.Services
{
    /// <summary>
    /// Define a Modbus service which is able to process the application of writing the custom Modbus 
    /// functions.
    /// </summary>
    public interface IWriteCustomFunctionService : IModbusFunctionService
    {
        /// <summary>
        /// Builds a write request that carries the frame bytes into a record of a device file.
        /// </summary>
        IModbusMessage CreateRequest(byte slaveAddress, ushort fileNumber, ushort recordNumber, byte[] frame);
    }
}
