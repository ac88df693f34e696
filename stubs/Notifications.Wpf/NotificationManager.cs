// Stand-in for Notifications.Wpf (not served): shows a notification in the NotificationArea of the
// given name, on the manager's dispatcher, and takes it away when it expires.
using System;
using System.Windows.Threading;
using Notifications.Wpf.Controls;

namespace Notifications.Wpf
{
    public class NotificationManager
    {
        /// <summary>How long a notification stays when the caller gives no expiration.</summary>
        private static readonly TimeSpan DefaultExpiration = TimeSpan.FromSeconds(5);

        private readonly Dispatcher _dispatcher;

        public NotificationManager(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher ?? Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Queues the content for the area named <paramref name="areaName"/>; nothing is shown
        /// while no loaded area has that name.
        /// </summary>
        public void Show(object content, string areaName, TimeSpan? expirationTime)
        {
            var expiration = expirationTime ?? DefaultExpiration;
            // The area is touched only on the dispatcher, so the caller may be on any thread.
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => NotificationArea.Show(areaName, content, expiration)));
        }
    }
}
