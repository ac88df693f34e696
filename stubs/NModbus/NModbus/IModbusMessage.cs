// Stand-in for NModbus (not served): a Modbus message as the callers' custom messages implement it.
namespace NModbus
{
    /// <summary>
    /// A request or reply. <see cref="Initialize"/> takes the frame as slave address, function code
    /// and data (no TCP header, no checksum); <see cref="ProtocolDataUnit"/> is the part from the
    /// function code on, which is what goes on the wire after the address.
    /// </summary>
    public interface IModbusMessage
    {
        byte FunctionCode { get; }
        byte SlaveAddress { get; }
        byte[] MessageFrame { get; }
        byte[] ProtocolDataUnit { get; }
        ushort TransactionId { get; set; }
        void Initialize(byte[] frame);
    }

    /// <summary>
    /// A service for a custom function code, handed to <see cref="ModbusFactory"/>.
    /// </summary>
    public interface IModbusFunctionService
    {
        byte FunctionCode { get; }
    }
}
