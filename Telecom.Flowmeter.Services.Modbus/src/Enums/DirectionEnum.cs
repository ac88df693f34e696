/*
 * Direction for moving through playback time, as taken by Goto.
 */
namespace Telecom.Flowmeter.Services.Modbus.Enums
{
    public enum DirectionEnum
    {
        Forward = 0,
        Back = 1
    }
}
