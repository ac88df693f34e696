// Stand-in for NModbus (not served): the master the code reads and writes device registers with.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace NModbus
{
    /// <summary>
    /// A Modbus master. Each call sends one request and waits for its reply; a refused request
    /// throws <see cref="SlaveException"/> with the device's exception code, a reply that does not
    /// come in time <see cref="TimeoutException"/>. The Async calls run the same exchange on a pool
    /// thread. Disposing the master closes the link under it.
    /// </summary>
    public interface IModbusMaster : IDisposable
    {
        IModbusTransport Transport { get; }
        ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        Task<ushort[]> ReadHoldingRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        Task WriteSingleRegisterAsync(byte slaveAddress, ushort registerAddress, ushort value);
        void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data);
        Task WriteMultipleRegistersAsync(byte slaveAddress, ushort startAddress, ushort[] data);
        /// <summary>
        /// Sends a request the caller built (its <see cref="IModbusMessage.ProtocolDataUnit"/>, to its
        /// <see cref="IModbusMessage.SlaveAddress"/>) and hands the reply frame (slave address, function
        /// code, data) to <see cref="IModbusMessage.Initialize"/> of a new <typeparamref name="TResponse"/>.
        /// </summary>
        TResponse ExecuteCustomMessage<TResponse>(IModbusMessage request) where TResponse : IModbusMessage, new();
    }

    internal sealed class ModbusMaster : IModbusMaster
    {
        private const byte SlaveDeviceBusy = 6;
        private const int WaitToRetryMilliseconds = 250;
        private readonly StreamTransport _transport;
        private readonly object _exchange = new object();

        public ModbusMaster(StreamTransport transport)
        {
            _transport = transport;
        }

        public IModbusTransport Transport => _transport;

        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            var reply = Execute(slaveAddress, new byte[]
            {
                0x03, (byte)(startAddress >> 8), (byte)startAddress, (byte)(numberOfPoints >> 8), (byte)numberOfPoints
            });
            if (reply.Length < 2 || reply[1] != numberOfPoints * 2 || reply.Length != 2 + reply[1])
                throw new IOException($"The reply holds {reply.Length - 2} data bytes, not {numberOfPoints * 2}.");
            var values = new ushort[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
                values[i] = (ushort)((reply[2 + i * 2] << 8) | reply[3 + i * 2]);
            return values;
        }

        public Task<ushort[]> ReadHoldingRegistersAsync(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return Task.Run(() => ReadHoldingRegisters(slaveAddress, startAddress, numberOfPoints));
        }

        public Task WriteSingleRegisterAsync(byte slaveAddress, ushort registerAddress, ushort value)
        {
            return Task.Run(() => Execute(slaveAddress, new byte[]
            {
                0x06, (byte)(registerAddress >> 8), (byte)registerAddress, (byte)(value >> 8), (byte)value
            }));
        }

        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            var request = new byte[6 + data.Length * 2];
            request[0] = 0x10;
            request[1] = (byte)(startAddress >> 8);
            request[2] = (byte)startAddress;
            request[3] = (byte)(data.Length >> 8);
            request[4] = (byte)data.Length;
            request[5] = (byte)(data.Length * 2);
            for (int i = 0; i < data.Length; i++)
            {
                request[6 + i * 2] = (byte)(data[i] >> 8);
                request[7 + i * 2] = (byte)data[i];
            }
            Execute(slaveAddress, request);
        }

        public Task WriteMultipleRegistersAsync(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            return Task.Run(() => WriteMultipleRegisters(slaveAddress, startAddress, data));
        }

        public TResponse ExecuteCustomMessage<TResponse>(IModbusMessage request) where TResponse : IModbusMessage, new()
        {
            var reply = Execute(request.SlaveAddress, request.ProtocolDataUnit);
            var frame = new byte[reply.Length + 1];
            frame[0] = request.SlaveAddress;
            Buffer.BlockCopy(reply, 0, frame, 1, reply.Length);
            var response = new TResponse();
            response.Initialize(frame);
            return response;
        }

        /// <summary>
        /// One exchange at a time per master; returns the reply PDU of a request that was carried out.
        /// </summary>
        private byte[] Execute(byte slaveAddress, byte[] requestPdu)
        {
            lock (_exchange)
            {
                int retries = 0;
                while (true)
                {
                    byte[] reply;
                    try
                    {
                        reply = _transport.Transact(slaveAddress, requestPdu);
                    }
                    catch (DamagedReplyException) when (retries < _transport.Retries)
                    {
                        retries++;
                        continue;
                    }
                    if (reply.Length == 0)
                        throw new IOException("The reply is empty.");
                    if ((reply[0] & 0x80) != 0)
                    {
                        byte code = reply.Length > 1 ? reply[1] : (byte)0;
                        if (code == SlaveDeviceBusy && (!_transport.SlaveBusyUsesRetryCount || retries++ < _transport.Retries))
                        {
                            Thread.Sleep(WaitToRetryMilliseconds);
                            continue;
                        }
                        throw new SlaveException(slaveAddress, reply[0], code);
                    }
                    if (reply[0] != requestPdu[0])
                        throw new IOException($"The reply has function code {reply[0]}, not {requestPdu[0]}.");
                    return reply;
                }
            }
        }

        public void Dispose()
        {
            _transport.Dispose();
        }
    }
}
