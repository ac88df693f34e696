// Stand-in for NModbus.Serial (not served): a System.IO.Ports.SerialPort as a master's stream resource.
using System.IO.Ports;

namespace NModbus.Serial
{
    /// <summary>
    /// Wraps an open serial port for <see cref="IModbusFactory.CreateRtuMaster"/> and
    /// <see cref="IModbusFactory.CreateAsciiMaster"/>. The port's own timeouts apply (it throws
    /// TimeoutException); disposing the adapter disposes the port.
    /// </summary>
    public class SerialPortAdapter : IStreamResource
    {
        private readonly SerialPort _serialPort;

        public SerialPortAdapter(SerialPort serialPort)
        {
            _serialPort = serialPort;
        }

        public int ReadTimeout
        {
            get => _serialPort.ReadTimeout;
            set => _serialPort.ReadTimeout = value;
        }

        public int WriteTimeout
        {
            get => _serialPort.WriteTimeout;
            set => _serialPort.WriteTimeout = value;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return _serialPort.Read(buffer, offset, count);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            _serialPort.Write(buffer, offset, count);
        }

        public void DiscardInBuffer()
        {
            _serialPort.DiscardInBuffer();
        }

        public void Dispose()
        {
            _serialPort.Dispose();
        }
    }
}
