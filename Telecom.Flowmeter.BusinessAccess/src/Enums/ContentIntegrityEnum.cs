/*
 * Content state; Undefined is zero, so a default value reads as undefined.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum ContentIntegrityEnum : int
    {
        Undefined = 0,
        Initiated = 1,
        Modified = 2
    }
}
