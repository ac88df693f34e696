/*
 * Drives the shared configuration dialog for one settings view model passed in as "inViewModel".
 * On opening, it keeps that object as InViewModel, takes a clone as OutViewModel, subscribes to
 * the object's validity, data, communication and property events, and builds the read and write
 * commands. Read and write run the view model's own device exchange while IsBusy is set. A
 * successful write replaces OutViewModel with a fresh clone, so it holds the last state actually
 * written. Closing returns OK with OutViewModel as "outViewModel", while a Modbus disconnection
 * closes with Cancel and no parameters.
 */
using System;
using System.ComponentModel;
using Prism.Commands;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Notification;
using EventArgs = System.EventArgs;
using Prism.Mvvm;
using Telecom.Flowmeter.Modules.DeviceSettings.EventArgs;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;

namespace Telecom.Flowmeter.Modules.DeviceSettings.ViewModels
{
    internal class ConfigurationDialogViewModel : BindableBase, IDialogAware
    {
        private bool _IsBusy;
        public bool IsBusy
        {
            get => _IsBusy;
            set => SetProperty(ref _IsBusy, value);
        }

        public string Title { get; set; }

        private BaseSettingsViewModel _inViewModel;
        public BaseSettingsViewModel InViewModel
        {
            get => _inViewModel;
            set => SetProperty(ref _inViewModel, value);
        }

        private BaseSettingsViewModel _outViewModel;
        /// <summary>
        /// Private, so only CloseCommand reads it; it starts as the clone taken when the dialog
        /// opens.
        /// </summary>
        private BaseSettingsViewModel OutViewModel
        {
            get => _outViewModel;
            set => SetProperty(ref _outViewModel, value);
        }

        private readonly INotificationService _notificationService;

        private DelegateCommand _readCommand;
        public DelegateCommand ReadCommand
        {
            get => _readCommand;
            set => SetProperty(ref _readCommand, value);
        }

        private DelegateCommand _writeCommand;
        public DelegateCommand WriteCommand
        {
            get => _writeCommand;
            set => SetProperty(ref _writeCommand, value);
        }

        public DelegateCommand CloseCommand { get; }

        public ConfigurationDialogViewModel(INotificationService notificationService, IModbus modbusService)
        {
            _notificationService = notificationService;

            modbusService.ConnectionChanged += ModbusOnConnectionChanged;

            // Always closes with OK, even when nothing was written, in which case the caller gets
            // the clone taken at opening.
            CloseCommand = new DelegateCommand(() => { RequestClose?.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters { { "outViewModel", OutViewModel } })); });
        }

        /// <summary>
        /// Runs as a command handler, and the finally block clears IsBusy even when the read
        /// throws.
        /// </summary>
        private async void ReadExecute()
        {
            try
            {
                IsBusy = true;
                await InViewModel.GetDataFromDevice();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void WriteExecute()
        {
            IsBusy = true;
            try
            {
                // PutDataToDevice reports success as a bool; false shows the saved-with-errors
                // notice and leaves OutViewModel unchanged.
                bool result = await InViewModel.PutDataToDevice();

                if (result)
                {
                    // Cloning instead of sharing InViewModel keeps later unsaved edits out of the
                    // result returned on close.
                    OutViewModel = (BaseSettingsViewModel) InViewModel.Clone();

                    _notificationService.ShowSuccess(Resources.SavedSuccessfully);
                }
                else
                {
                    _notificationService.ShowError(Resources.SavedWithErrors);
                }
            }
            catch (FormatException)
            {
                // Only FormatException is caught here; other exceptions leave the method after the
                // finally block clears IsBusy.
                _notificationService.ShowError(Resources.FormatIsNoValid);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void ModbusOnConnectionChanged(ConnectDeviceEventArg e)
        {
            // Only a full disconnection closes the dialog; the Cancel result makes callers skip
            // copying data back.
            if (e.ConnectionType == ConnectionTypeEnum.Disconnection)
            {
                RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
            }
        }

        private void Notification_IsValidChanged(object sender, System.EventArgs e)
        {
            WriteCommand?.RaiseCanExecuteChanged();
        }

        private void Notification_DataChanged(object sender, ModifiedDataEventArgs e)
        {
            WriteCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Both commands re-evaluate here, since each can-execute test checks DeviceExchangeResult
        /// for InProcess.
        /// </summary>
        private void Notification_CommInProcess(object sender, System.EventArgs e)
        {
            ReadCommand?.RaiseCanExecuteChanged();
            WriteCommand?.RaiseCanExecuteChanged();
        }

        #region Implementation of IDialogAware

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Removes the handlers added in OnDialogOpened, so the settings object, which the caller
        /// keeps, no longer calls into this dialog.
        /// </summary>
        public void OnDialogClosed()
        {
            InViewModel.IsValidChanged -= Notification_IsValidChanged;
            InViewModel.DataChanged -= Notification_DataChanged;
            InViewModel.CommInProcess -= Notification_CommInProcess;
            InViewModel.PropertyChanged -= InViewModel_PropertyChanged;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The caller must pass a BaseSettingsViewModel under "inViewModel"; the lines below
            // use it without a null check.
            InViewModel = parameters.GetValue<BaseSettingsViewModel>("inViewModel");

            Title = InViewModel.Title;
            
            OutViewModel = (BaseSettingsViewModel)InViewModel.Clone();

            InViewModel.IsValidChanged += Notification_IsValidChanged;
            InViewModel.DataChanged += Notification_DataChanged;
            InViewModel.CommInProcess += Notification_CommInProcess;
            InViewModel.PropertyChanged += InViewModel_PropertyChanged;

            // Read is blocked while the view model is disabled or an exchange is in process; with
            // no InViewModel the test yields true, because null differs from InProcess.
            ReadCommand = new DelegateCommand(ReadExecute, () =>
            {
                if (InViewModel != null && !InViewModel.IsEnabled)
                {
                    return false;
                }

                return InViewModel?.DeviceExchangeResult != DeviceExchangeResult.InProcess;
            });

            // Write needs an InViewModel and no exchange in process; unlike read, it ignores
            // IsEnabled.
            WriteCommand = new DelegateCommand(WriteExecute, () =>
                InViewModel != null && InViewModel.DeviceExchangeResult != DeviceExchangeResult.InProcess);
        }


        private void InViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IsEnabled feeds only the read test, so only ReadCommand is refreshed.
            if (e.PropertyName == nameof(InViewModel.IsEnabled))
            {
                ReadCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion
    }
}
