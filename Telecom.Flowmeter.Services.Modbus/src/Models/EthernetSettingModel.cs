using System;
using System.Net.Sockets;
using NModbus;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    /// <summary>
    /// Modbus over a TCP connection to Address:Port; the client and master are not serialized and
    /// are rebuilt with CreateMaster after loading. Protocol TCP frames as Modbus TCP, RTU and
    /// ASCII send those frames through the socket.
    /// </summary>
    [Serializable]
    public class EthernetSettingModel : AbstractConnectionSetting, IConnectionSetting, ICloneable, IDisposable
    {
        [NonSerialized]
        private TcpClient _Client;
        [NonSerialized]
        private IModbusMaster _ModbusMaster;

        public string Address { get; set; }

        public int Port { get; set; }

        public int Timeout { get; set; }

        public ProtocolEnum Protocol { get; set; }

        public byte SlaveAddress { get; set; }

        public ConnectionModeEnum ConnectionMode => ConnectionModeEnum.Ethernet;

        public IModbusMaster ModbusMaster => _ModbusMaster;

        public bool IsInit => _ModbusMaster != null;

        public bool IsConnected => _Client != null && _Client.Connected;

        /// <summary>
        /// Connects first, so a failed connection throws (SocketException) before the old master
        /// is disposed.
        /// </summary>
        public void CreateMaster()
        {
            var client = new TcpClient { ReceiveTimeout = Timeout, SendTimeout = Timeout };
            try
            {
                if (!client.ConnectAsync(Address, Port).Wait(Timeout > 0 ? Timeout : System.Threading.Timeout.Infinite))
                    throw new TimeoutException(string.Format(Properties.Resources.PortNotAvailable, $"{Address}:{Port}"));
            }
            catch (AggregateException ex) when (ex.InnerException != null)
            {
                client.Dispose();
                throw ex.InnerException;
            }
            catch
            {
                client.Dispose();
                throw;
            }
            Dispose();
            _Client = client;
            Factory = new ModbusFactory(GetServices());
            if (Protocol == ProtocolEnum.RTU)
                _ModbusMaster = Factory.CreateRtuMaster(new TcpClientAdapter(_Client));
            else if (Protocol == ProtocolEnum.ASCII)
                _ModbusMaster = Factory.CreateAsciiMaster(new TcpClientAdapter(_Client));
            else
                _ModbusMaster = Factory.CreateMaster(_Client);
        }

        /// <summary>
        /// Copies only the settings; the clone has no connection until CreateMaster is called on it.
        /// </summary>
        public object Clone()
        {
            return new EthernetSettingModel
            {
                Address = Address,
                Port = Port,
                Timeout = Timeout,
                Protocol = Protocol,
                SlaveAddress = SlaveAddress
            };
        }

        public void Dispose()
        {
            _ModbusMaster?.Dispose();
            _ModbusMaster = null;
            _Client?.Dispose();
            _Client = null;
        }

        /// <summary>
        /// Returns false, without trying, if no master was ever created; with force false a live
        /// connection is kept as it is.
        /// </summary>
        public bool Reconnect(bool force)
        {
            try
            {
                if (!IsInit)
                    return false;
                if (IsConnected && !force)
                    return true;
                CreateMaster();
                return IsConnected;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
