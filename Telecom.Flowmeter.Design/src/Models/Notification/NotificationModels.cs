namespace Telecom.Flowmeter.Design.Models.Notification
{
    /// <summary>
    /// Content of a pop-up notification; the theme's data template for each kind shows Message.
    /// </summary>
    public abstract class NotificationBase
    {
        public string Message { get; set; }
    }

    public class NotificationError : NotificationBase
    {
    }

    public class NotificationInfo : NotificationBase
    {
    }

    public class NotificationSuccess : NotificationBase
    {
    }

    public class NotificationWarning : NotificationBase
    {
    }
}
