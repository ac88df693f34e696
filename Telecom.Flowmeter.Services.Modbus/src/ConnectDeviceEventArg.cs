/*
 * Carries the details of a device that has connected — connection type, device type, device group
 * and firmware version — to handlers of ConnectDeviceEventHandler. That delegate takes only the
 * argument and no sender.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;
using System;

namespace Telecom.Flowmeter.Services.Modbus
{
    public delegate void ConnectDeviceEventHandler(Telecom.Flowmeter.Services.Modbus.EventArgs.ConnectDeviceEventArg e);
}

namespace Telecom.Flowmeter.Services.Modbus.EventArgs
{
    public class ConnectDeviceEventArg : System.EventArgs
    {
        public ConnectDeviceEventArg(ConnectionTypeEnum connectionType, DeviceTypeEnum deviceType, DeviceGroupEnum deviceGroup, Int32 firmWareVersion)
        {
            this.ConnectionType = connectionType;
            this.DeviceType = deviceType;
            this.DeviceGroup = deviceGroup;
            this.FirmWareVersion = firmWareVersion;
        }
        /// <summary>
        /// Each value is set once by the constructor and is read-only outside the class. The
        /// firmware version is a plain integer with no format imposed.
        /// </summary>
        public int FirmWareVersion { get; private set; }
        public ConnectionTypeEnum ConnectionType { get; private set; }
        public DeviceTypeEnum DeviceType { get; private set; }
        public DeviceGroupEnum DeviceGroup { get; private set; }
    }
}
