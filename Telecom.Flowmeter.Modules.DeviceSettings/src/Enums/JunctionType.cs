/*
 * Connection kinds with explicit codes 0 through 7, so reordering the members keeps each value.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Enums
{
    internal enum JunctionType
    {
        AnalogIn   = 0,
        AnalogOut  = 1,
        Rs485      = 2,
        PulseOut   = 3,
        PulseIn    = 4,
        Ethernet   = 5,
        PowerIn    = 6,
        NotUsed    = 7,
    }
}
