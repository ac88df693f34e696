/*
 * Link state codes 1 to 3; zero is not a defined member.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum ConnectionTypeEnum : int
    {
        OnLine = 1,
        OffLine = 2,
        Disconnection = 3,
    }
}
