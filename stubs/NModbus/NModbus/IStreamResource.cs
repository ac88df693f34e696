// Stand-in for NModbus (not served): the byte stream a serial-line master (RTU or ASCII) talks over.
using System;
using System.IO;
using System.Net.Sockets;

namespace NModbus
{
    /// <summary>
    /// A byte stream with timeouts in milliseconds. Read returns at least one byte or throws
    /// <see cref="TimeoutException"/> when nothing comes within <see cref="ReadTimeout"/>.
    /// </summary>
    public interface IStreamResource : IDisposable
    {
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }
        int Read(byte[] buffer, int offset, int count);
        void Write(byte[] buffer, int offset, int count);
        /// <summary>Drops bytes already received and not read (a late reply to an earlier request).</summary>
        void DiscardInBuffer();
    }

    /// <summary>
    /// A connected <see cref="TcpClient"/> as a stream resource: for RTU framing over TCP, and the
    /// link under the Modbus TCP master. Disposing it closes the client.
    /// </summary>
    public class TcpClientAdapter : IStreamResource
    {
        private readonly TcpClient _client;

        public TcpClientAdapter(TcpClient tcpClient)
        {
            _client = tcpClient ?? throw new ArgumentNullException(nameof(tcpClient));
        }

        public int ReadTimeout
        {
            get => _client.ReceiveTimeout;
            set => _client.ReceiveTimeout = value < 0 ? 0 : value;
        }

        public int WriteTimeout
        {
            get => _client.SendTimeout;
            set => _client.SendTimeout = value < 0 ? 0 : value;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            try
            {
                int read = _client.GetStream().Read(buffer, offset, count);
                if (read == 0)
                    throw new IOException("The device closed the connection.");
                return read;
            }
            catch (IOException ex) when (IsTimeout(ex))
            {
                throw new TimeoutException("The device did not answer in time.", ex);
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            try
            {
                _client.GetStream().Write(buffer, offset, count);
            }
            catch (IOException ex) when (IsTimeout(ex))
            {
                throw new TimeoutException("The request could not be sent in time.", ex);
            }
        }

        /// <summary>A socket timeout shows as TimedOut (or as WouldBlock under Mono).</summary>
        private static bool IsTimeout(IOException ex)
        {
            return ex.InnerException is SocketException s
                && (s.SocketErrorCode == SocketError.TimedOut || s.SocketErrorCode == SocketError.WouldBlock);
        }

        public void DiscardInBuffer()
        {
            var stream = _client.GetStream();
            var buffer = new byte[256];
            while (_client.Available > 0)
                stream.Read(buffer, 0, Math.Min(buffer.Length, _client.Available));
        }

        public void Dispose()
        {
            _client.Close();
        }
    }
}
