/*
 * Diagnostic session outcome codes 1 to 4; a zero default matches no member.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum DiagnosticSessionResultEnum : int
    {
        Progress = 1,
        Complete = 2,
        Canceled = 3,
        Aborted = 4,
    }
}
