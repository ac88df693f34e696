/*
 * Shared base for the device settings dialogs, where the Read and Write commands call the
 * subclass's GetDataFromDevice and PutDataToDevice and turn each outcome, including exceptions,
 * into a notification to the user. The instance listens to its own PropertyChanged, so any
 * property change is reported through DataChanged. SetPropertyWithIntegrity also reports old and
 * new values and clears Confirmed. Write can only execute while IsEnabled is true. Device status
 * callbacks update DeviceExchangeResult and then raise CommInProcess.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using NLog;
using Prism.Commands;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.EventArgs;
using Telecom.Flowmeter.Modules.DeviceSettings.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Exceptions;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs
{
    internal abstract class BaseSettingsViewModel : ConfirmationNotifyPropertyChanged, INotifyRules, ICloneable, IDisposable
    {
        #region commands

        private DelegateCommand _ReadCommand;
        public DelegateCommand ReadCommand { get { return _ReadCommand; } private set { SetProperty(ref _ReadCommand, value); } }

        private DelegateCommand _WriteCommand;
        public DelegateCommand WriteCommand { get { return _WriteCommand; } private set { SetProperty(ref _WriteCommand, value); } }

        #endregion

        #region fields

        private ContentIntegrityEnum _contentIntegrity;
        private DeviceExchangeResult _deviceExchangeResult;

        private bool _isValid;
        private bool _isEnabled;

        #endregion

        #region events

        public event EventHandler<ModifiedDataEventArgs> DataChanged;
        public event EventHandler IsValidChanged;
        public event EventHandler CommInProcess;

        #endregion

        protected BaseSettingsViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger)
        {
            this.ModbusService = modbusService;
            this.Logger = logger;
            this.NotificationService = notificationService;
            // Self-subscription: every PropertyChanged, including those for commands and IsValid,
            // is re-raised as DataChanged with placeholder values 0 and 0.
            this.PropertyChanged += Data_PropertyChanged;
            ReadCommand = new DelegateCommand(ReadExecute);
            // Write's CanExecute reads IsEnabled, and the IsEnabled setter calls
            // RaiseCanExecuteChanged so bound buttons update.
            WriteCommand = new DelegateCommand(WriteExecute, () => IsEnabled);
        }

        #region service

        protected INotificationService NotificationService { get; private set; }

        protected IModbus ModbusService { get; private set; }

        protected ILogger Logger { get; private set; }

        #endregion

        public Dictionary<string, bool> Rules { get; set; }

        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                // IsValidChanged is raised on every assignment, even when the value did not
                // change, because SetProperty's result is not checked.
                SetProperty(ref _isValid, value);
                IsValidChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        public Junction Junction { get; set; }

        public DeviceExchangeResult DeviceExchangeResult
        {
            get { return _deviceExchangeResult; }
            set { SetProperty(ref _deviceExchangeResult, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); WriteCommand?.RaiseCanExecuteChanged(); }
        }

        public abstract Task<bool> GetDataFromDevice();
        public abstract Task<bool> PutDataToDevice();

        /// <summary>
        /// async void: exceptions from GetDataFromDevice are caught here and shown to the user.
        /// </summary>
        private async void ReadExecute()
        {
            try
            {
                // The boolean result is discarded, so a read reports only failures and never
                // success.
                await GetDataFromDevice();
            }
            catch (ModbusServiceException ex)
            {
                NotificationService?.ShowError(ex.Message, true);
            }
            catch (FormatException)
            {
                NotificationService?.ShowError(Resources.FormatIsNoValid, true);
            }
            catch (Exception ex)
            {
                NotificationService?.ShowError(ex.Message, true);
            }
        }

        protected virtual async void WriteExecute()
        {
            try
            {
                // A false result, which in the serial subclass includes the user declining the
                // confirmation, is shown as saved with errors.
                if (await PutDataToDevice())
                    NotificationService.ShowSuccess(Resources.SavedSuccessfully, true);
                else
                    NotificationService.ShowError(Resources.SavedWithErrors, true);
            }
            catch (ModbusServiceException ex)
            {
                NotificationService.ShowError(ex.Message, true);
            }
            catch (FormatException)
            {
                NotificationService.ShowError(Resources.FormatIsNoValid, true);
            }
            catch (InvalidOperationException ex)
            {
                NotificationService.ShowError(ex.Message, true);
            }
            catch (Exception)
            {
                // Exceptions not matched by the earlier catches show the generic saved-with-errors
                // text instead of their own message.
                NotificationService.ShowError(Resources.SavedWithErrors, true);
            }
        }

        /// <summary>
        /// Handler for device status callbacks: the status is stored before CommInProcess fires, so
        /// listeners read the new DeviceExchangeResult.
        /// </summary>
        protected void Device_OperationStatusChanged(object sender, DeviceExchangeResult status)
        {
            DeviceExchangeResult = status;
            CommInProcess?.Invoke(this, System.EventArgs.Empty);
        }

        protected void SetPropertyWithIntegrity<T>(ref T storage, T value, [CallerMemberName]string propertyName = null)
        {
            // Unlike SetProperty, this always raises, even for an equal value. DataChanged fires
            // first with the old storage and the new value, and the later RaisePropertyChanged
            // produces a second DataChanged with 0 and 0 through Data_PropertyChanged.
            DataChanged?.Invoke(this, new ModifiedDataEventArgs(propertyName, System.DateTime.Now, storage, value));
            Confirmed = false;
            storage = value;
            RaisePropertyChanged(propertyName);
        }

        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DataChanged?.Invoke(this, new ModifiedDataEventArgs(e.PropertyName, System.DateTime.Now, 0, 0));
        }

        public virtual object Clone()
        {
            // This is a shallow copy: the clone shares services and other reference-type fields,
            // and its commands still run ReadExecute and WriteExecute on the original instance.
            return this.MemberwiseClone();
        }

        public virtual void CopyDataFrom(BaseSettingsViewModel viewModel)
        {
            // Only DeviceExchangeResult is copied at this level.
            this.DeviceExchangeResult = viewModel.DeviceExchangeResult;
        }

        public virtual void Dispose()
        {
            // Services are dropped and the self-subscription removed, while WriteCommand is left
            // in place, so its IsEnabled check still works.
            ModbusService = null;
            Logger = null;
            NotificationService = null;
            ReadCommand = null;
            this.PropertyChanged -= Data_PropertyChanged;
        }
    }
}
