using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    /// <summary>
    /// A device the search identified: the setting it answered on and its device type.
    /// </summary>
    public class FoundDeviceModel
    {
        public FoundDeviceModel(FindSerialSettingModel connection, DeviceTypeModel deviceType)
        {
            Connection = connection;
            DeviceType = deviceType;
        }

        public FindSerialSettingModel Connection { get; private set; }

        public DeviceTypeModel DeviceType { get; private set; }
    }
}
