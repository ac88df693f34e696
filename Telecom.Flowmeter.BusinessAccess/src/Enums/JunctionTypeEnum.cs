/*
 * Terminal types of a device connection numbered from zero: analog, RS485, pulse, Ethernet and
 * power lines, with NotUsed at 0x0A and a twin pulse variant at 0x0B.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum JunctionTypeEnum : int
    {
        AnalogIn = 0x0000
        , AnalogOut = 0x0001
        , RS485Ground = 0x0002
        , RS485 = 0x0003
        , PulseOut = 0x0004
        , PulseOutTwin = 0x0005
        , PulseIn = 0x0006
        , EthernetGround = 0x0007
        , Ethernet = 0x0008
        , PowerIn = 0x0009
        , NotUsed = 0x000A
        , PulseOutTwinFor7interface = 0x000B
    };
}
