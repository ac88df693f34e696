/*
 * Holds one set of line parameters for the device search, filled from either a serial or an
 * Ethernet setting. The serial constructor copies every line parameter, while the Ethernet one
 * copies only protocol, slave address and timeout and folds address and port into PortName.
 */
using System.IO.Ports;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    /// <summary>
    /// One line setting tried by the device search, and the setting a found device answered on.
    /// For an Ethernet connection PortName holds "address:port".
    /// </summary>
    public class FindSerialSettingModel
    {
        public FindSerialSettingModel()
        {
        }

        public FindSerialSettingModel(SerialPortSettingModel setting)
        {
            Protocol = setting.Protocol;
            PortName = setting.PortName;
            SlaveAddress = setting.SlaveAddress;
            BaudRate = setting.BaudRate;
            DataBit = setting.DataBit;
            Parity = setting.Parity;
            StopBits = setting.StopBits;
            Timeout = setting.Timeout;
        }

        /// <summary>
        /// BaudRate, DataBit, Parity and StopBits are not set here, so they stay at their defaults
        /// (0, 0, Parity.None, StopBits.None).
        /// </summary>
        public FindSerialSettingModel(EthernetSettingModel setting)
        {
            Protocol = setting.Protocol;
            // For example, Address "host" and Port 502 give "host:502".
            PortName = $"{setting.Address}:{setting.Port}";
            SlaveAddress = setting.SlaveAddress;
            Timeout = setting.Timeout;
        }

        public ProtocolEnum Protocol { get; set; }

        public string PortName { get; set; }

        public byte SlaveAddress { get; set; }

        public int BaudRate { get; set; }

        public int DataBit { get; set; }

        public Parity Parity { get; set; }

        public StopBits StopBits { get; set; }

        public int Timeout { get; set; }
    }
}
