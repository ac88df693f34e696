/*
 * Gives the settings view models Prism's active-view awareness. Turning IsActive on starts the
 * subclass's Activated work and, once that task ends, asks the Write and Read commands to re-query
 * whether they can execute. Turning it off, or disposing while still active, runs Deactivated.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Prism;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs
{
    internal abstract class ActiveAwareDecorator : BaseSettingsViewModel, IActiveAware
    {
        private bool _IsActive;

        public ActiveAwareDecorator(IModbus modbusService, INotificationService notificationService, ILogger logger)
            : base(modbusService, notificationService, logger)
        { }

        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                SetProperty(ref _IsActive, value);
                // The continuation runs whether Activated completes or faults. Neither task is
                // awaited, so the setter returns at once.
                if (IsActive)
                    Activated().ContinueWith(t =>
                    {
                        WriteCommand.RaiseCanExecuteChanged();
                        ReadCommand.RaiseCanExecuteChanged();
                    });
                else
                    Deactivated();
            }
        }

        protected abstract Task Activated();
        protected abstract Task Deactivated();

        public event EventHandler IsActiveChanged;

        public override void Dispose()
        {
            base.Dispose();

            if (IsActive)
                Deactivated();
        }
    }
}
