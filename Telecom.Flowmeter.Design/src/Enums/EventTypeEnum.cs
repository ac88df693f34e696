namespace Telecom.Flowmeter.Design.Enums
{
    /// <summary>
    /// Severity of a device event. Info, Attention and Fail carry the ids of the stored event
    /// severities (1 information, 2 warning, 3 critical), so a severity id casts straight to it.
    /// </summary>
    public enum EventTypeEnum
    {
        Debug = 0,
        Info = 1,
        Attention = 2,
        Fail = 3,
        Alarm = 4
    }
}
