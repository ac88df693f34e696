/*
 * Communication protocol codes: RTU is the zero default, followed by ASCII, TCP and UDP.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum ProtocolEnum : int
    {
        RTU = 0x0000,
        ASCII = 0x0001,
        TCP = 0x0002,
        UDP = 0x0003
    }
}
