// Stand-in for Notifications.Wpf (not served): the plain content of a notification, a title and
// a message of one kind; NotificationArea shows it as text coloured by kind.
namespace Notifications.Wpf
{
    public enum NotificationType
    {
        Information,
        Success,
        Warning,
        Error
    }

    public class NotificationContent
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public NotificationType Type { get; set; }
    }
}
