// Stand-in for the flowmeter device: a Modbus TCP slave on 127.0.0.1 holding its registers in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeviceStandIn
{
    /// <summary>
    /// The flowmeter as the program sees it over Modbus TCP: holding and input registers, coils and
    /// file records, loaded from a register data file and kept in memory; a read returns what was
    /// last written. Function codes answered: 1 (read coils), 3 (read holding registers), 4 (read
    /// input registers), 5 (write single coil), 6 (write single register), 16 (write multiple
    /// registers), 20 (read file record), 21 (write file record, any file and record). An address
    /// not held is answered with exception 2 (illegal data address), an unknown function with 1, a
    /// malformed request with 3. It answers every unit id. Tests start it in-process; the program
    /// never does.
    /// </summary>
    public sealed class FlowmeterStandIn : IDisposable
    {
        /// <summary>The register data file next to this assembly.</summary>
        public const string DefaultRegisterFile = "FlowmeterRegisters.txt";

        private const byte IllegalFunction = 1;
        private const byte IllegalDataAddress = 2;
        private const byte IllegalDataValue = 3;

        private readonly object _sync = new object();
        private readonly Dictionary<int, ushort> _holding = new Dictionary<int, ushort>();
        private readonly Dictionary<int, ushort> _input = new Dictionary<int, ushort>();
        private readonly Dictionary<int, ushort> _coils = new Dictionary<int, ushort>();
        private readonly Dictionary<int, ushort> _fileRecords = new Dictionary<int, ushort>();
        private readonly Dictionary<int, byte> _refusedWrites = new Dictionary<int, byte>();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private TcpListener _listener;
        private Thread _acceptThread;

        /// <summary>Loads <see cref="DefaultRegisterFile"/> from the folder of this assembly.</summary>
        public FlowmeterStandIn() : this(Path.Combine(
            Path.GetDirectoryName(new Uri(typeof(FlowmeterStandIn).Assembly.CodeBase).LocalPath), DefaultRegisterFile))
        {
        }

        public FlowmeterStandIn(string registerFile)
        {
            Load(registerFile);
        }

        /// <summary>The TCP port it listens on, once started.</summary>
        public int Port { get; private set; }

        public bool IsRunning => _listener != null;

        /// <summary>Listens on 127.0.0.1 at <paramref name="port"/>; 0 takes a free port (see <see cref="Port"/>).</summary>
        public void Start(int port = 0)
        {
            if (_listener != null)
                throw new InvalidOperationException("The stand-in is already running.");
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            _listener = listener;
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            _acceptThread = new Thread(() => Accept(listener)) { IsBackground = true, Name = "Flowmeter stand-in" };
            _acceptThread.Start();
        }

        /// <summary>Stops listening and drops open connections; the registers keep their values.</summary>
        public void Stop()
        {
            if (_listener == null)
                return;
            _listener.Stop();
            _listener = null;
            lock (_clients)
            {
                foreach (var client in _clients)
                    client.Close();
                _clients.Clear();
            }
            _acceptThread.Join(5000);
        }

        public void Dispose()
        {
            Stop();
        }

        #region Inspecting and setting registers

        /// <summary>Values at <paramref name="address"/>.. ; throws KeyNotFoundException for an address not held.</summary>
        public ushort[] GetHoldingRegisters(ushort address, int count) => Get(_holding, address, count);

        /// <summary>Sets (and so holds) the registers from <paramref name="address"/> on.</summary>
        public void SetHoldingRegisters(ushort address, params ushort[] values) => Set(_holding, address, values);

        public ushort[] GetInputRegisters(ushort address, int count) => Get(_input, address, count);

        public void SetInputRegisters(ushort address, params ushort[] values) => Set(_input, address, values);

        public bool[] GetCoils(ushort address, int count) => Array.ConvertAll(Get(_coils, address, count), v => v != 0);

        public void SetCoils(ushort address, params bool[] values) => Set(_coils, address, Array.ConvertAll(values, v => v ? (ushort)1 : (ushort)0));

        public ushort[] GetFileRecords(ushort fileNumber, ushort recordNumber, int count) => Get(_fileRecords, (fileNumber << 16) | recordNumber, count);

        public void SetFileRecords(ushort fileNumber, ushort recordNumber, params ushort[] values) => Set(_fileRecords, (fileNumber << 16) | recordNumber, values);

        /// <summary>
        /// Makes the device refuse writes of the holding register at <paramref name="address"/> with
        /// <paramref name="exceptionCode"/> (e.g. a device-specific code for a read-only register or
        /// missing rights).
        /// </summary>
        public void RefuseWrites(ushort address, byte exceptionCode)
        {
            lock (_sync)
                _refusedWrites[address] = exceptionCode;
        }

        private ushort[] Get(Dictionary<int, ushort> bank, int address, int count)
        {
            lock (_sync)
            {
                if (!TryRead(bank, address, count, out var values))
                    throw new KeyNotFoundException($"The stand-in does not hold all of {address}..{address + count - 1}.");
                return values;
            }
        }

        private void Set(Dictionary<int, ushort> bank, int address, ushort[] values)
        {
            lock (_sync)
            {
                for (int i = 0; i < values.Length; i++)
                    bank[address + i] = values[i];
            }
        }

        private static bool TryRead(Dictionary<int, ushort> bank, int address, int count, out ushort[] values)
        {
            values = new ushort[count];
            for (int i = 0; i < count; i++)
            {
                if (!bank.TryGetValue(address + i, out values[i]))
                    return false;
            }
            return true;
        }

        private static bool Holds(Dictionary<int, ushort> bank, int address, int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (!bank.ContainsKey(address + i))
                    return false;
            }
            return true;
        }

        #endregion

        #region Register data file

        private void Load(string registerFile)
        {
            int lineNumber = 0;
            foreach (var rawLine in File.ReadAllLines(registerFile))
            {
                lineNumber++;
                var line = rawLine;
                int comment = line.IndexOf('#');
                if (comment >= 0)
                    line = line.Substring(0, comment);
                var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                    continue;
                try
                {
                    switch (parts[0].ToLowerInvariant())
                    {
                        case "holding": Set(_holding, Number(parts[1]), Numbers(parts, 2)); break;
                        case "input": Set(_input, Number(parts[1]), Numbers(parts, 2)); break;
                        case "coil": Set(_coils, Number(parts[1]), Numbers(parts, 2)); break;
                        case "file": Set(_fileRecords, (Number(parts[1]) << 16) | Number(parts[2]), Numbers(parts, 3)); break;
                        default: throw new FormatException($"unknown kind '{parts[0]}'");
                    }
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is IndexOutOfRangeException)
                {
                    throw new FormatException($"{registerFile}, line {lineNumber}: {ex.Message}", ex);
                }
            }
        }

        private static ushort[] Numbers(string[] parts, int from)
        {
            var values = new ushort[parts.Length - from];
            for (int i = 0; i < values.Length; i++)
                values[i] = Number(parts[from + i]);
            return values;
        }

        private static ushort Number(string text)
        {
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? ushort.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                : ushort.Parse(text, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Modbus TCP

        private void Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                lock (_clients)
                    _clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true, Name = "Flowmeter stand-in connection" }.Start();
            }
        }

        /// <summary>Answers MBAP-framed requests on one connection until the master closes it.</summary>
        private void Serve(TcpClient client)
        {
            try
            {
                var stream = client.GetStream();
                while (true)
                {
                    var header = ReadExactly(stream, 7);
                    if (header == null)
                        return;
                    // The protocol identifier in header bytes 2 and 3 is not checked and goes back
                    // in the reply as received, while Modbus TCP defines it as 0 for Modbus
                    // requests.
                    int length = (header[4] << 8) | header[5];
                    if (length < 2)
                        return;
                    var request = ReadExactly(stream, length - 1);
                    if (request == null)
                        return;
                    var reply = Answer(request);
                    var frame = new byte[7 + reply.Length];
                    Buffer.BlockCopy(header, 0, frame, 0, 4);
                    frame[4] = (byte)((reply.Length + 1) >> 8);
                    frame[5] = (byte)(reply.Length + 1);
                    frame[6] = header[6];
                    Buffer.BlockCopy(reply, 0, frame, 7, reply.Length);
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException)
            {
            }
            finally
            {
                client.Close();
                lock (_clients)
                    _clients.Remove(client);
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int offset = 0;
            while (offset < count)
            {
                int read = stream.Read(buffer, offset, count - offset);
                if (read == 0)
                    return null;
                offset += read;
            }
            return buffer;
        }

        /// <summary>The reply PDU to a request PDU (function code and data).</summary>
        private byte[] Answer(byte[] pdu)
        {
            byte function = pdu[0];
            try
            {
                lock (_sync)
                {
                    switch (function)
                    {
                        case 0x01: return ReadBits(pdu, _coils);
                        case 0x03: return ReadWords(pdu, _holding);
                        case 0x04: return ReadWords(pdu, _input);
                        case 0x05: return WriteSingleCoil(pdu);
                        case 0x06: return WriteRegisters(pdu, Word(pdu, 1), new[] { Word(pdu, 3) }, pdu);
                        case 0x10: return WriteMultipleRegisters(pdu);
                        case 0x14: return ReadFileRecord(pdu);
                        case 0x15: return WriteFileRecord(pdu);
                        default: return Refuse(function, IllegalFunction);
                    }
                }
            }
            catch (IndexOutOfRangeException)
            {
                return Refuse(function, IllegalDataValue);
            }
        }

        private static byte[] Refuse(byte function, byte exceptionCode) => new[] { (byte)(function | 0x80), exceptionCode };

        private static ushort Word(byte[] data, int offset) => (ushort)((data[offset] << 8) | data[offset + 1]);

        private static byte[] ReadWords(byte[] pdu, Dictionary<int, ushort> bank)
        {
            int address = Word(pdu, 1), count = Word(pdu, 3);
            if (count < 1 || count > 125)
                return Refuse(pdu[0], IllegalDataValue);
            if (!TryRead(bank, address, count, out var values))
                return Refuse(pdu[0], IllegalDataAddress);
            var reply = new byte[2 + count * 2];
            reply[0] = pdu[0];
            reply[1] = (byte)(count * 2);
            for (int i = 0; i < count; i++)
            {
                reply[2 + i * 2] = (byte)(values[i] >> 8);
                reply[3 + i * 2] = (byte)values[i];
            }
            return reply;
        }

        private static byte[] ReadBits(byte[] pdu, Dictionary<int, ushort> bank)
        {
            int address = Word(pdu, 1), count = Word(pdu, 3);
            if (count < 1 || count > 2000)
                return Refuse(pdu[0], IllegalDataValue);
            if (!TryRead(bank, address, count, out var values))
                return Refuse(pdu[0], IllegalDataAddress);
            var reply = new byte[2 + (count + 7) / 8];
            reply[0] = pdu[0];
            reply[1] = (byte)((count + 7) / 8);
            for (int i = 0; i < count; i++)
            {
                if (values[i] != 0)
                    reply[2 + i / 8] |= (byte)(1 << (i % 8));
            }
            return reply;
        }

        private byte[] WriteSingleCoil(byte[] pdu)
        {
            int address = Word(pdu, 1), value = Word(pdu, 3);
            if (value != 0xFF00 && value != 0x0000)
                return Refuse(pdu[0], IllegalDataValue);
            if (!_coils.ContainsKey(address))
                return Refuse(pdu[0], IllegalDataAddress);
            _coils[address] = (ushort)(value == 0xFF00 ? 1 : 0);
            return pdu;
        }

        private byte[] WriteMultipleRegisters(byte[] pdu)
        {
            int count = Word(pdu, 3);
            if (count < 1 || count > 123 || pdu[5] != count * 2 || pdu.Length != 6 + count * 2)
                return Refuse(pdu[0], IllegalDataValue);
            var values = new ushort[count];
            for (int i = 0; i < count; i++)
                values[i] = Word(pdu, 6 + i * 2);
            return WriteRegisters(pdu, Word(pdu, 1), values, new[] { pdu[0], pdu[1], pdu[2], pdu[3], pdu[4] });
        }

        /// <summary>Writes all the registers or none: every one must be held and none refused.</summary>
        private byte[] WriteRegisters(byte[] pdu, int address, ushort[] values, byte[] reply)
        {
            if (!Holds(_holding, address, values.Length))
                return Refuse(pdu[0], IllegalDataAddress);
            for (int i = 0; i < values.Length; i++)
            {
                if (_refusedWrites.TryGetValue(address + i, out var code))
                    return Refuse(pdu[0], code);
            }
            for (int i = 0; i < values.Length; i++)
                _holding[address + i] = values[i];
            return reply;
        }

        /// <summary>
        /// Function 20: byte count, then sub-requests of 7 bytes (reference type 6, file, record,
        /// record length). The reply holds, per sub-request, its length, type 6 and the words.
        /// </summary>
        private byte[] ReadFileRecord(byte[] pdu)
        {
            int end = 2 + pdu[1];
            if (pdu[1] < 7 || pdu[1] % 7 != 0 || pdu.Length < end)
                return Refuse(pdu[0], IllegalDataValue);
            var data = new List<byte>();
            for (int offset = 2; offset < end; offset += 7)
            {
                // File and record numbers are taken over their whole 16-bit range, so file 0 and
                // records above 9999 are served if held, whereas the Modbus specification limits
                // file numbers to 1 through 0xFFFF and record numbers to 0 through 9999.
                int file = Word(pdu, offset + 1), record = Word(pdu, offset + 3), length = Word(pdu, offset + 5);
                if (pdu[offset] != 6)
                    return Refuse(pdu[0], IllegalDataValue);
                if (!TryRead(_fileRecords, (file << 16) | record, length, out var values))
                    return Refuse(pdu[0], IllegalDataAddress);
                data.Add((byte)(1 + length * 2));
                data.Add(6);
                foreach (var value in values)
                {
                    data.Add((byte)(value >> 8));
                    data.Add((byte)value);
                }
            }
            if (data.Count > 251)
                return Refuse(pdu[0], IllegalDataValue);
            data.Insert(0, (byte)data.Count);
            data.Insert(0, pdu[0]);
            return data.ToArray();
        }

        /// <summary>
        /// Function 21: byte count, then sub-requests (reference type 6, file, record, record length,
        /// the words). Any file and record may be written; the reply echoes the request.
        /// </summary>
        private byte[] WriteFileRecord(byte[] pdu)
        {
            int end = Math.Min(2 + pdu[1], pdu.Length);
            var writes = new List<KeyValuePair<int, ushort[]>>();
            for (int offset = 2; offset < end;)
            {
                int file = Word(pdu, offset + 1), record = Word(pdu, offset + 3), length = Word(pdu, offset + 5);
                if (pdu[offset] != 6 || offset + 7 + length * 2 > end)
                    return Refuse(pdu[0], IllegalDataValue);
                var values = new ushort[length];
                for (int i = 0; i < length; i++)
                    values[i] = Word(pdu, offset + 7 + i * 2);
                writes.Add(new KeyValuePair<int, ushort[]>((file << 16) | record, values));
                offset += 7 + length * 2;
            }
            foreach (var write in writes)
                Set(_fileRecords, write.Key, write.Value);
            return pdu;
        }

        #endregion
    }
}
