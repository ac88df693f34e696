/*
 * Base for NModbus messages built from a raw frame. Initialize reads the slave address and
 * function code from the first two bytes, lets the subclass decide how many bytes form the frame,
 * and keeps everything after the first byte as the protocol data unit.
 */
using System.Linq;
using NModbus;

namespace Telecom.Flowmeter.Services.Modbus.Message
{
    public abstract class AbstractMessage : IModbusMessage
    {
        public byte FunctionCode { get; set; }
        public byte SlaveAddress { get; set; }
        public byte[] MessageFrame { get; private set; }
        public byte[] ProtocolDataUnit { get; private set; }
        public ushort TransactionId { get; set; }
        public void Initialize(byte[] frame)
        {
            this.SlaveAddress = frame[0];
            this.FunctionCode = frame[1];
            MessageFrame = GetMessageFrame(frame);
            this.ProtocolDataUnit = MessageFrame.Skip(1).ToArray();
        }
        public abstract byte[] GetMessageFrame(byte[] frame);


    }
}
