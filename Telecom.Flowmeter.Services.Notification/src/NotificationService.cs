/*
 * Keeps an in-memory list of notification messages and, when the configured notification position
 * is not None, also shows each one as a popup through a NotificationManager shared by all
 * instances. Each Show method and ShowPromise first takes the instance mutex. It then drops the
 * message if IsRetries reports a rapid repeat, otherwise optionally shows a popup, appends a typed
 * model and refreshes MessageCount. MessageCount raises PropertyChanged and MessagesChanged only
 * when the count really changes. Messages, Delete and ClearMessages use the same mutex, and a
 * static instance count decides when Dispose drops the shared manager.
 */
using Notifications.Wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Telecom.Flowmeter.Design.Models.Notification;
using Telecom.Flowmeter.Services.MasterService;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification.Models;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Settings.Enums;
using Unity;

namespace Telecom.Flowmeter.Services.Notification
{
    public class NotificationService : CommonService, INotificationService, IDisposable, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Static, so one manager serves every instance. It is created on the shared
        /// dispatcher and released when the last instance is disposed.
        /// </summary>
        private static NotificationManager _notificationManager;
        /// <summary>
        /// Guards _instanceCount and the creation and release of the shared manager across all
        /// instances.
        /// </summary>
        private static readonly object _managerLock = new object();
        /// <summary>
        /// Number of constructed, not yet disposed instances; the manager is dropped when it falls
        /// to zero.
        /// </summary>
        private static int _instanceCount;
        /// <summary>
        /// Makes Dispose idempotent, so a second call cannot decrement _instanceCount again.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Area name passed with every popup so the manager places it in that notification area.
        /// </summary>
        private static string _areaName = "NotificationArea";
        private int _MessageCount;
        public int MessageCount
        {
            get { return _MessageCount; }
            private set
            {
                // An unchanged count returns early and fires no events; for example, Delete of a
                // model not in the list leaves the count as it was and stays silent.
                if(_MessageCount == value)
                    return;
                _MessageCount = value;
                // Both events are raised while the calling method still holds _locker; a handler
                // on the same thread can still read Messages because a Mutex can be re-entered by
                // the thread that owns it.
                OnPropertyChanged();
                MessagesChanged?.Invoke(this, EventArgs.Empty);
            }
        }


        private ISettingsService _settingsService;
        /// <summary>
        /// Serialises access to _Messages and _retries; each public method that touches either list
        /// takes it first.
        /// </summary>
        private Mutex _locker;
        /// <summary>
        /// Sliding window of the latest five message hashes, used by IsRetries to spot rapid
        /// repeats.
        /// </summary>
        private List<RerunsModel> _retries;
        /// <summary>
        /// Read once in the constructor, so a later change of NotificationPosition does not affect
        /// an existing instance.
        /// </summary>
        private bool _showNotification;

        private List<NotifyBaseModel> _Messages;
        public IEnumerable<NotifyBaseModel> Messages
        {
            get
            {
                try
                {
                    _locker.WaitOne();
                    // Returns a copy, so callers can enumerate it while other threads add or
                    // remove messages.
                    return _Messages.ToList();
                }
                finally
                {
                    _locker.ReleaseMutex();
                }
            }
        }
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler MessagesChanged;

        #endregion

        #region Initialize

        static NotificationService()
        {
            // Creates the shared manager before any instance exists, bound to the dispatcher taken
            // from DispatcherExtension.
            _notificationManager = new NotificationManager(MasterService.Extensions.DispatcherExtension.Dispatcher);
        }

        public NotificationService(IUnityContainer container) : base(container)
        {
            lock (_managerLock)
            {
                _instanceCount++;
                // Recreates the manager when Dispose dropped it after the previous last instance
                // went away.
                if (_notificationManager == null)
                    _notificationManager = new NotificationManager(MasterService.Extensions.DispatcherExtension.Dispatcher);
            }
            _settingsService = container.Resolve<ISettingsService>();
            _showNotification = _settingsService.NotificationPosition != NotificationPositionEnum.None;
            _retries = new List<RerunsModel>();
            _locker = new Mutex();
            _Messages = new List<NotifyBaseModel>();
        }

        #endregion

        #region Public methods

        public void ShowError(string message, bool autoHide = true)
        {
            // Null or empty text is ignored before the lock is taken, so it never enters the
            // repeat window.
            if (string.IsNullOrEmpty(message))
                return;

            try
            {
                _locker.WaitOne();

                // IsRetries changes _retries, so it runs only while the mutex is held; a
                // suppressed repeat is neither shown nor stored.
                if (IsRetries(message))
                    return;


                // With popups turned off the message is still stored in the list; only the popup
                // is skipped.
                if (_showNotification)
                    _notificationManager.Show(new NotificationError { Message = message }, _areaName, GetTimeSpan(autoHide));
                _Messages.Add(new NotifyErrorModel(Properties.Resources.Error, message));
                ChangedMessage();
            }
            finally
            {
                _locker.ReleaseMutex();
            }
        }

        public void ShowInfo(string message, bool autoHide = true)
        {
            if (string.IsNullOrEmpty(message))
                return;

            try
            {
                _locker.WaitOne();

                if (IsRetries(message))
                    return;

                if (_showNotification)
                    _notificationManager.Show(new NotificationInfo { Message = message }, _areaName, GetTimeSpan(autoHide));
                _Messages.Add(new NotifyInfoModel(Properties.Resources.Information, message));
                ChangedMessage();
            }
            finally
            {
                _locker.ReleaseMutex();
            }
        }

        public void ShowSuccess(string message, bool autoHide = true)
        {
            if (string.IsNullOrEmpty(message))
                return;

            try
            {
                _locker.WaitOne();


                if (IsRetries(message))
                    return;

                if (_showNotification)
                    _notificationManager.Show(new NotificationSuccess { Message = message }, _areaName, GetTimeSpan(autoHide));
                _Messages.Add(new NotifySuccessModel(Properties.Resources.Success, message));
                ChangedMessage();
            }
            finally
            {
                _locker.ReleaseMutex();
            }
        }

        public void ShowWarning(string message, bool autoHide = true)
        {
            if (string.IsNullOrEmpty(message))
                return;

            try
            {
                _locker.WaitOne();

                if (IsRetries(message))
                    return;
                if (_showNotification)
                    _notificationManager.Show(new NotificationWarning { Message = message }, _areaName, GetTimeSpan(autoHide));
                _Messages.Add(new NotifyWarningModel(Properties.Resources.Warning, message));
                ChangedMessage();
            }
            finally
            {
                _locker.ReleaseMutex();
            }
        }

        public void ShowError(Exception exception, bool autoHide = true)
        {
            if (exception == null)
                return;
            try
            {
                _locker.WaitOne();

                // Exceptions are compared by their Message text, so an exception and a plain
                // string with the same text count as repeats of each other.
                if (IsRetries(exception))
                    return;

                if (_showNotification)
                    _notificationManager.Show(new NotificationError { Message = exception?.Message }, _areaName, GetTimeSpan(autoHide));
                _Messages.Add(new NotifyErrorModel(Properties.Resources.Error, exception?.Message));
                ChangedMessage();
            }
            finally
            {
                _locker.ReleaseMutex();
            }
        }

        /// <summary>
        /// True returns null and leaves the expiry to the manager's default; false keeps the popup
        /// up for five minutes.
        /// </summary>
        private TimeSpan? GetTimeSpan(bool autoHide = true)
        {
            if (autoHide)
                return null;
            else
                return TimeSpan.FromMinutes(5);
        }

        /// <summary>
        /// Records the new hash and trims the window to the latest five. It reports a repeat only
        /// when five entries exist, their mean hash equals the new hash, and the oldest and newest
        /// timestamps lie under 5 seconds apart. Example: the same text sent five times within 3
        /// seconds gives false four times, then true. The hash is recorded even when suppressed, so
        /// further repeats keep being dropped while the last five span under 5 seconds. Callers
        /// must hold _locker.
        /// </summary>
        private bool IsRetries(string message)
        {
            int newHash = message.GetHashCode();
            _retries.Add(new RerunsModel(newHash));
            while(_retries.Count > 5)
                _retries.RemoveAt(0);

            // Fewer than five entries, as for the first four messages after construction, never
            // count as a repeat.
            if(_retries.Count == 5)
            {
                if(_retries.Average(g => g.Hash) == newHash)
                {
                    if(_retries.Last().DateTimeStamp.Subtract(_retries.First().DateTimeStamp).TotalSeconds < 5)
                        return true;
                }
            }

            return false;
        }
        private bool IsRetries(Exception exception)
        {
            // Same window and rule as the string overload, applied to the exception's message
            // text.
            int newHash = exception.Message.GetHashCode();
            _retries.Add(new RerunsModel(newHash));
            while(_retries.Count > 5)
                _retries.RemoveAt(0);

            if(_retries.Count == 5)
            {
                if(_retries.Average(g => g.Hash) == newHash)
                {
                    if(_retries.Last().DateTimeStamp.Subtract(_retries.First().DateTimeStamp).TotalSeconds < 5)
                        return true;
                }
            }

            return false;
        }

        private void ChangedMessage()
        {
            // The count is read while the caller holds the lock, and the setter raises events only
            // if it differs.
            MessageCount = _Messages.Count;
        }

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override void Dispose()
        {
            lock (_managerLock)
            {
                if (_disposed)
                    return;
                _disposed = true;
                // Only the last disposing instance clears the static manager; the next constructor
                // call then creates a new one.
                if(--_instanceCount == 0 && _notificationManager != null)
                    _notificationManager = null;
            }
        }
        public void ClearMessages()
        {
            try
            {
                _locker.WaitOne();

                _Messages.Clear();
                // Setting zero on an already empty list raises no events.
                MessageCount = 0;
            }
            finally
            {
                _locker.ReleaseMutex();
            }
        }

        public void Delete(NotifyBaseModel notifyModel)
        {
            try
            {
                _locker.WaitOne();
                // List.Remove uses Equals on the model and removes only the first match; a model
                // not in the list is ignored.
                _Messages.Remove(notifyModel);
                ChangedMessage();
            }
            finally
            {
                _locker.ReleaseMutex();
            }
        }

        public void ShowPromise(BasePromise promise, bool autoHide = true)
        {
            if(promise is null)
                return;

            try
            {
                _locker.WaitOne();

                // A promise with text is shown as info; one with no text but an inner exception is
                // shown as an error using that exception's message; with neither, nothing is
                // added.
                if(!string.IsNullOrEmpty(promise.Message))
                {
                    if(IsRetries(promise.Message))
                        return;

                    if(_showNotification)
                        _notificationManager.Show(new NotificationInfo { Message = promise.Message }, _areaName, GetTimeSpan(autoHide));
                    _Messages.Add(new NotifyInfoModel(Properties.Resources.Information, promise.Message));
                }
                else if(string.IsNullOrEmpty(promise.Message) && promise.InnerException != null)
                {
                    if(IsRetries(promise.InnerException))
                        return;
                    if(_showNotification)
                        _notificationManager.Show(new NotificationError { Message = promise.InnerException.Message }, _areaName, GetTimeSpan(autoHide));
                    _Messages.Add(new NotifyErrorModel(Properties.Resources.Error, promise.InnerException.Message));
                }
                // Runs on both branches and on neither, but when nothing was added the count is
                // unchanged and no event fires.
                ChangedMessage();
            }
            finally
            {
                _locker.ReleaseMutex();
            }
        }

        #endregion
    }
}
