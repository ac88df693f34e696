/*
 * Declares a notification service contract: posting error, info, success, warning and promise
 * messages, exposing the current messages with their count, clearing or deleting them, and
 * announcing changes via MessagesChanged and PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Notifications.Wpf;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification.Models;

namespace Telecom.Flowmeter.Services.Notification
{
    public interface INotificationService : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// An error can come from an Exception or from plain text; every Show method's autoHide
        /// parameter defaults to true.
        /// </summary>
        void ShowError(Exception exception, bool autoHide = true);
        void ShowError(string message, bool autoHide = true);

        void ShowInfo(string message, bool autoHide = true);

        void ShowSuccess(string message, bool autoHide = true);

        void ShowWarning(string message, bool autoHide = true);

        void ShowPromise(BasePromise promise, bool autoHide = true);

        int MessageCount { get; }

        IEnumerable<NotifyBaseModel> Messages { get; }

        event EventHandler MessagesChanged;

        void ClearMessages();

        void Delete(NotifyBaseModel notifyModel);
    }
}
