/*
 * Whether events show as messages or error codes; Messages is the zero default.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum EventDisplayModeEnum : int
    {
        Messages = 0,
        ErrorCodes = 1,
    }
}
