/*
 * Notifier for automatic reading. Text messages go to the notification service with the second
 * argument always set to true, and the progress-bar members of IEventNotificator do nothing.
 * IEventNotificator does not declare NotifyError, NotifyInfo, NotifySuccess or NotifyWarning, so
 * callers reach them only through this concrete type.
 */
using System;
using System.Threading;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Services.HistoryData.Notificators
{
    public class AutoReadModeNotificator : IEventNotificator
    {
        protected INotificationService NotificationService { get; private set; }
        
        public AutoReadModeNotificator(INotificationService notificationService)
        {
            // Rejecting null here means the notify methods always have a service to call, since
            // the setter is private and is set only in this constructor.
            if (notificationService == null)
                throw new ArgumentNullException(nameof(notificationService));
            
            NotificationService = notificationService;
        }
        
        public void NotifyError(string message)
        {
            NotificationService.ShowError(message, true);
        }

        public void NotifyInfo(string message)
        {
            NotificationService.ShowInfo(message, true);
        }

        public void NotifySuccess(string message)
        {
            NotificationService.ShowSuccess(message, true);
        }

        public void NotifyWarning(string message)
        {
            NotificationService.ShowWarning(message, true);
        }

        public void ShowProgressBar(int minValue, int maxValue, CancellationTokenSource cancellationTokenSource)
        {
            // Not used in automatic mode
        }

        public void ProgressChange(int progress)
        {
            // Not used in automatic mode
        }

        public void HideProgressBar()
        {
            // Not used in automatic mode
        }
    }
}
