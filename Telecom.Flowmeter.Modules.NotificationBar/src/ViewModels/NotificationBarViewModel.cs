/*
 * Wraps the notification service for the bar: the service's MessagesChanged event becomes property
 * change notifications, and the clear and delete commands call straight into the service. The
 * service holds all message state; this view model keeps only the expanded flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Notification.Models;

namespace Telecom.Flowmeter.Modules.NotificationBar.ViewModels
{
    /// <summary>
    /// The messages the notification service keeps, newest first, with commands to delete one or
    /// clear them all.
    /// </summary>
    public class NotificationBarViewModel : BindableBase, IDisposable
    {
        private readonly INotificationService _notificationService;
        /// <summary>
        /// Backs IsExpanded; SetProperty raises PropertyChanged only when the value actually
        /// changes.
        /// </summary>
        private bool _IsExpanded;

        public NotificationBarViewModel(INotificationService notificationService)
        {
            _notificationService = notificationService;
            // The subscription lasts until Dispose; without that call the service's event keeps
            // this view model reachable.
            _notificationService.MessagesChanged += NotificationService_MessagesChanged;
            ClearCommand = new DelegateCommand(() => _notificationService.ClearMessages());
            DeleteCommand = new DelegateCommand<NotifyBaseModel>(Delete);
        }

        /// <summary>A copy taken on each change, newest first.</summary>
        public IReadOnlyList<NotifyBaseModel> Messages =>
            (_notificationService.Messages ?? Enumerable.Empty<NotifyBaseModel>()).Reverse().ToList();

        public int MessageCount => _notificationService.MessageCount;

        public bool IsExpanded
        {
            get => _IsExpanded;
            set => SetProperty(ref _IsExpanded, value);
        }

        public DelegateCommand ClearCommand { get; }

        public DelegateCommand<NotifyBaseModel> DeleteCommand { get; }

        private void Delete(NotifyBaseModel message)
        {
            // A null command parameter is ignored rather than passed to the service.
            if (message != null)
                _notificationService.Delete(message);
        }

        private void NotificationService_MessagesChanged(object sender, EventArgs e)
        {
            // Both are raised because the getters read the service live; after this notification,
            // Messages builds a fresh reversed list.
            RaisePropertyChanged(nameof(Messages));
            RaisePropertyChanged(nameof(MessageCount));
        }

        public void Dispose()
        {
            _notificationService.MessagesChanged -= NotificationService_MessagesChanged;
        }
    }
}
