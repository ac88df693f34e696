/*
 * Payload for the map page: device position, configured region and whether editing is allowed.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeoLocation
{
    internal class LocationJson
    {
        public DeviceJson Device { get; set; }
        public RegionJson Region { get; set; }
        public bool IsEditable { get; set; }
    }
}
