/*
 * Plain data holder for a named device position: float latitude and longitude plus two status
 * flags.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeoLocation
{
    class DeviceJson
    {
        public float Latitude { get; set; }
        public string Name { get; set; }
        public bool IsInit { get; set; }
        public float Longitude { get; set; }
        public bool IsValidity { get; set; }
    }
}
