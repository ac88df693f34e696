// Stand-in for NModbus (not served): the framings a master sends requests in and reads replies from.
using System;
using System.IO;
using System.Text;

namespace NModbus
{
    /// <summary>
    /// Settings of the link under a master. <see cref="Retries"/> is how many times a request is sent
    /// again after a damaged reply (bad checksum, wrong slave) or a "slave device busy" reply; the
    /// latter counts against it only when <see cref="SlaveBusyUsesRetryCount"/> is set, otherwise a
    /// busy device is asked again until it answers. A reply that does not come in time is not sent
    /// again: the master throws <see cref="TimeoutException"/>. Timeouts are in milliseconds.
    /// </summary>
    public interface IModbusTransport : IDisposable
    {
        int Retries { get; set; }
        bool SlaveBusyUsesRetryCount { get; set; }
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }
    }

    /// <summary>A reply that arrived damaged; the master may send the request again.</summary>
    internal sealed class DamagedReplyException : IOException
    {
        public DamagedReplyException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// One request and its reply over a stream resource; subclasses add the framing. Transact takes
    /// the request PDU (function code and data) and returns the reply PDU.
    /// </summary>
    internal abstract class StreamTransport : IModbusTransport
    {
        protected StreamTransport(IStreamResource streamResource)
        {
            StreamResource = streamResource ?? throw new ArgumentNullException(nameof(streamResource));
        }

        protected IStreamResource StreamResource { get; }

        public int Retries { get; set; } = 3;

        public bool SlaveBusyUsesRetryCount { get; set; } = true;

        public int ReadTimeout
        {
            get => StreamResource.ReadTimeout;
            set => StreamResource.ReadTimeout = value;
        }

        public int WriteTimeout
        {
            get => StreamResource.WriteTimeout;
            set => StreamResource.WriteTimeout = value;
        }

        public abstract byte[] Transact(byte slaveAddress, byte[] requestPdu);

        protected byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int offset = 0;
            while (offset < count)
            {
                int read = StreamResource.Read(buffer, offset, count - offset);
                if (read <= 0)
                    throw new IOException("The link closed before the whole reply arrived.");
                offset += read;
            }
            return buffer;
        }

        protected static byte[] Join(params byte[][] parts)
        {
            int length = 0;
            foreach (var part in parts)
                length += part.Length;
            var all = new byte[length];
            int offset = 0;
            foreach (var part in parts)
            {
                Buffer.BlockCopy(part, 0, all, offset, part.Length);
                offset += part.Length;
            }
            return all;
        }

        protected static byte[] Slice(byte[] source, int offset, int count)
        {
            var part = new byte[count];
            Buffer.BlockCopy(source, offset, part, 0, count);
            return part;
        }

        public void Dispose()
        {
            StreamResource.Dispose();
        }
    }

    /// <summary>
    /// Modbus TCP: a 7-byte MBAP header (transaction id, protocol id 0, length of what follows, unit
    /// id) before the PDU, no checksum. A reply with an older transaction id (late answer to a request
    /// that timed out) is skipped.
    /// </summary>
    internal sealed class TcpTransport : StreamTransport
    {
        private ushort _transactionId;

        public TcpTransport(IStreamResource streamResource) : base(streamResource)
        {
        }

        public override byte[] Transact(byte slaveAddress, byte[] requestPdu)
        {
            ushort transactionId = ++_transactionId;
            int length = requestPdu.Length + 1;
            var header = new byte[]
            {
                (byte)(transactionId >> 8), (byte)transactionId, 0, 0, (byte)(length >> 8), (byte)length, slaveAddress
            };
            var request = Join(header, requestPdu);
            StreamResource.Write(request, 0, request.Length);
            while (true)
            {
                var replyHeader = ReadExactly(7);
                int replyLength = (replyHeader[4] << 8) | replyHeader[5];
                if (replyHeader[2] != 0 || replyHeader[3] != 0 || replyLength < 2 || replyLength > 254)
                    throw new IOException("The reply is not a Modbus TCP frame.");
                var pdu = ReadExactly(replyLength - 1);
                if (((replyHeader[0] << 8) | replyHeader[1]) == transactionId)
                    return pdu;
            }
        }
    }

    /// <summary>
    /// Modbus RTU: slave address, PDU, CRC-16 (polynomial 0xA001, low byte first). The reply length
    /// follows from its function code: exception replies carry one code byte, the register writes
    /// this master sends (6, 16) four bytes, every other reply a byte count at byte 2.
    /// </summary>
    internal sealed class RtuTransport : StreamTransport
    {
        public RtuTransport(IStreamResource streamResource) : base(streamResource)
        {
        }

        public override byte[] Transact(byte slaveAddress, byte[] requestPdu)
        {
            StreamResource.DiscardInBuffer();
            var body = Join(new[] { slaveAddress }, requestPdu);
            var request = Join(body, Crc(body, body.Length));
            StreamResource.Write(request, 0, request.Length);

            var head = ReadExactly(2);
            byte[] rest;
            if ((head[1] & 0x80) != 0)
                rest = ReadExactly(1 + 2);
            else if (head[1] == 0x06 || head[1] == 0x10)
                rest = ReadExactly(4 + 2);
            else
            {
                var count = ReadExactly(1);
                rest = Join(count, ReadExactly(count[0] + 2));
            }
            var reply = Join(head, rest);
            var crc = Crc(reply, reply.Length - 2);
            if (crc[0] != reply[reply.Length - 2] || crc[1] != reply[reply.Length - 1])
                throw new DamagedReplyException("The reply's CRC does not match.");
            if (reply[0] != slaveAddress)
                throw new DamagedReplyException($"The reply came from slave {reply[0]}, not {slaveAddress}.");
            return Slice(reply, 1, reply.Length - 3);
        }

        private static byte[] Crc(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return new[] { (byte)crc, (byte)(crc >> 8) };
        }
    }

    /// <summary>
    /// Modbus ASCII: ':' then slave address, PDU and LRC (two's complement of the byte sum) as
    /// upper-case hex, then CR LF.
    /// </summary>
    internal sealed class AsciiTransport : StreamTransport
    {
        public AsciiTransport(IStreamResource streamResource) : base(streamResource)
        {
        }

        public override byte[] Transact(byte slaveAddress, byte[] requestPdu)
        {
            StreamResource.DiscardInBuffer();
            var body = Join(new[] { slaveAddress }, requestPdu);
            var text = new StringBuilder(":");
            foreach (var b in Join(body, new[] { Lrc(body, body.Length) }))
                text.Append(b.ToString("X2"));
            text.Append("\r\n");
            var request = Encoding.ASCII.GetBytes(text.ToString());
            StreamResource.Write(request, 0, request.Length);

            var line = new StringBuilder();
            while (true)
            {
                char c = (char)ReadExactly(1)[0];
                if (c == ':')
                    line.Clear();
                else if (c == '\n')
                    break;
                else if (c != '\r')
                    line.Append(c);
            }
            if (line.Length < 6 || line.Length % 2 != 0)
                throw new DamagedReplyException("The reply is not a Modbus ASCII frame.");
            var reply = new byte[line.Length / 2];
            for (int i = 0; i < reply.Length; i++)
            {
                if (!byte.TryParse(line.ToString(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out reply[i]))
                    throw new DamagedReplyException("The reply holds a character that is not hex.");
            }
            if (Lrc(reply, reply.Length - 1) != reply[reply.Length - 1])
                throw new DamagedReplyException("The reply's LRC does not match.");
            if (reply[0] != slaveAddress)
                throw new DamagedReplyException($"The reply came from slave {reply[0]}, not {slaveAddress}.");
            return Slice(reply, 1, reply.Length - 2);
        }

        private static byte Lrc(byte[] data, int count)
        {
            byte sum = 0;
            for (int i = 0; i < count; i++)
                sum += data[i];
            return (byte)-sum;
        }
    }
}
