/*
 * Holds serial-line settings for a Modbus link and builds the live port and NModbus master from
 * them. CreateMaster opens a fresh SerialPort through CreateSerialPort, wraps it in an adapter and
 * replaces any previous master with an ASCII or RTU one chosen by Protocol. Reconnect repeats that
 * only after a master already exists, and Dispose releases both the master and the port. Clone and
 * serialization carry the settings only.
 */
using System;
using System.Text;
using System.IO.Ports;
using NModbus;
using NModbus.Serial;
using System.IO;
using Telecom.Flowmeter.BusinessAccess.Enums;
using CommonServiceLocator;
using Telecom.Flowmeter.Services.MasterService;
using Telecom.Flowmeter.Services.Settings;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    [Serializable]
    public class SerialPortSettingModel : AbstractConnectionSetting, IConnectionSetting, ICloneable, IDisposable
    {
        /// <summary>
        /// Excluded from serialization, so after deserialization the port and master are null and
        /// IsInit and IsConnected report false until CreateMaster runs.
        /// </summary>
        [NonSerialized]
        private SerialPort _Client;
        [NonSerialized]
        private IModbusMaster _ModbusMaster;

        public SerialPort Client
        {
            get
            {
                return _Client ;
            }
            set
            {
                _Client = value;
            }
        }
        
        /// <summary>
        /// Copied into both ReadTimeout and WriteTimeout of the next port created, in milliseconds;
        /// changing it does not affect a port that is already open.
        /// </summary>
        public int Timeout
        {
            get; set;
        }

        public string PortName { get; set; }

        public byte SlaveAddress { get; set; }

        public int BaudRate { get; set; }

        public ProtocolEnum Protocol { get; set; }

        public Parity Parity { get; set; }

        public int DataBit { get; set; }

        public StopBits StopBits { get; set; }
        
        /// <summary>
        /// True once a master exists, even if its port has since closed; Reconnect uses it to
        /// refuse settings that were never set up.
        /// </summary>
        public bool IsInit { get { return this.ModbusMaster != null; } }

        /// <summary>
        /// The clone has no port or master, so IsInit is false on it until CreateMaster is called.
        /// </summary>
        public object Clone()
        {
            return new SerialPortSettingModel
            {
                BaudRate = this.BaudRate,
                DataBit = this.DataBit,
                Parity = this.Parity,
                PortName = this.PortName,
                Protocol = this.Protocol,
                SlaveAddress = this.SlaveAddress,
                StopBits = this.StopBits,
                Timeout = this.Timeout
            };
        }

      

        public IModbusMaster ModbusMaster
        {
            get
            {
                return _ModbusMaster;
            }
            set
            {
                _ModbusMaster = value;
            }
        }

        public ConnectionModeEnum ConnectionMode
        {
            get
            {
                return ConnectionModeEnum.Serial;
            }
        }

        public bool IsConnected
        {
            get
            {
                if (Client == null)
                {
                    return false;
                }
                return Client.IsOpen;
            }
        }

        public void CreateMaster()
        {
            // Runs first, so a failure to open the port throws before the old master is touched,
            // although the old port has already been disposed by then.
            CreateSerialPort();
            var adapter = new SerialPortAdapter(_Client);
            Factory = new ModbusFactory(GetServices());
            // The old master is disposed and cleared before the new one is assigned. If Protocol
            // is neither ASCII nor RTU, ModbusMaster stays null and IsInit turns false even though
            // the port is open.
            if(ModbusMaster != null)
            {
                ModbusMaster.Dispose();
                ModbusMaster = null;
            }
            if (Protocol == ProtocolEnum.ASCII)
            {
                ModbusMaster = Factory.CreateAsciiMaster(adapter);
            }
            else if (Protocol == ProtocolEnum.RTU)
            {
                ModbusMaster = Factory.CreateRtuMaster(adapter);
            }
        }

        private void CreateSerialPort()
        {
            // Disposing the previous port first means only one SerialPort instance is held, and
            // the same port name can be opened again.
            if (_Client != null)
            {
                _Client.Dispose();
                _Client = null;
            }
            _Client = new SerialPort(PortName, BaudRate, Parity, DataBit, StopBits);
            _Client.ReadTimeout = Timeout;
            _Client.WriteTimeout = Timeout;
            try
            {
                // Open failures are rethrown with the port name in a localized message and the
                // original as the inner exception. Access and I/O errors keep their exception
                // types, so callers can still tell them apart.
                _Client.Open();
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new UnauthorizedAccessException(string.Format(Properties.Resources.PortNotAvailable, PortName), ex);
            }
            catch(IOException ex)
            {
                throw new IOException(string.Format(Properties.Resources.ErrorOpeningPort, PortName), ex);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(Properties.Resources.ErrorOpeningPort, PortName), ex);
            }
        }

        /// <summary>
        /// Disposes the master, then closes and disposes the port. The fields keep their
        /// references, so IsInit still reports true afterwards.
        /// </summary>
        public void Dispose()
        {
            if (ModbusMaster != null)
            {
                ModbusMaster.Dispose();
            }
            if(_Client != null)
            {
                if (_Client.IsOpen)
                {
                    _Client.Close();
                }
                _Client.Dispose();
            }
        }

        /// <summary>
        /// Returns false for settings never initialised, and true without touching the line when
        /// the port is already open and force is false. Otherwise it rebuilds the port and master
        /// and reports whether the new port is open. Any exception, including the open errors
        /// above, becomes false, so the caller does not see its message.
        /// </summary>
        public bool Reconnect(bool force)
        {
            try
            {
                if (!IsInit)
                {
                    return false;
                }
                if(IsConnected && !force)
                {
                    return true;
                }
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
