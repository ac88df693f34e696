using System.Collections.Generic;

namespace Telecom.Flowmeter.Services.StaticDeviceInfo
{
    /// <summary>
    /// Static parameters of one device model: property name to stored value, as kept in the JSON
    /// file.
    /// </summary>
    public class StaticInfoModel
    {
        public StaticInfoModel(string deviceModel)
        {
            DeviceModel = deviceModel;
            Parameters = new Dictionary<string, string>();
        }

        public string DeviceModel { get; set; }

        public Dictionary<string, string> Parameters { get; set; }
    }
}
