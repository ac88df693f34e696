// Stand-in for NModbus (not served): builds masters over a TCP client or a serial-line stream resource.
using System.Collections.Generic;
using System.Net.Sockets;

namespace NModbus
{
    public interface IModbusFactory
    {
        /// <summary>A Modbus TCP (MBAP) master over a connected client.</summary>
        IModbusMaster CreateMaster(TcpClient client);

        /// <summary>A Modbus RTU (CRC-16) master, e.g. over a serial port adapter or a TcpClientAdapter.</summary>
        IModbusMaster CreateRtuMaster(IStreamResource streamResource);

        /// <summary>A Modbus ASCII (LRC) master.</summary>
        IModbusMaster CreateAsciiMaster(IStreamResource streamResource);
    }

    public class ModbusFactory : IModbusFactory
    {
        /// <summary>
        /// The function services name the custom function codes the code sends. Their replies carry
        /// a byte count at byte 2, as the code's messages lay them out, so the masters frame them
        /// without asking the services.
        /// </summary>
        public ModbusFactory(IEnumerable<IModbusFunctionService> functionServices = null)
        {
        }

        public IModbusMaster CreateMaster(TcpClient client)
        {
            return new ModbusMaster(new TcpTransport(new TcpClientAdapter(client)));
        }

        public IModbusMaster CreateRtuMaster(IStreamResource streamResource)
        {
            return new ModbusMaster(new RtuTransport(streamResource));
        }

        public IModbusMaster CreateAsciiMaster(IStreamResource streamResource)
        {
            return new ModbusMaster(new AsciiTransport(streamResource));
        }
    }
}
