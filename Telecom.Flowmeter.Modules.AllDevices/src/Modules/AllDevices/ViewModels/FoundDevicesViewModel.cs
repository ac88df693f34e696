/*
 * Shows a list of discovered devices and returns the one the user picks. OnDialogOpened copies the
 * "foundDevices" parameter into FoundDevices. Choosing an entry sets IsValid, which through
 * IsValidChanged and RaiseCanExecuteChanged enables Accept. Accept then closes with the device's
 * connection and device type as result parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Services.Modbus.Models;

namespace Telecom.Flowmeter.Modules.AllDevices.ViewModels
{
    public class FoundDevicesViewModel : BindableBase, IDialogAware, INotifyRules
    {
        #region Fields

        private bool _IsValid;

        private DelegateCommand _AcceptCommand;
        private DelegateCommand _CancelCommand;

        private List<FoundDeviceModel> _FoundDevices;
        private FoundDeviceModel _SelectedFoundDevice;
        #endregion
        #region ctor

        public FoundDevicesViewModel()
        {
            IsValidChanged += Notification_IsValidChanged;
            CancelCommand = new DelegateCommand(CancelExecute);
            // Accept is enabled only while a device is selected; the predicate is re-read on each
            // RaiseCanExecuteChanged.
            AcceptCommand = new DelegateCommand(AcceptExecute, () => IsValid);
        }
        #endregion
        #region Commands

        public DelegateCommand AcceptCommand
        {
            get => _AcceptCommand;
            set => SetProperty(ref _AcceptCommand, value);
        }


        public DelegateCommand CancelCommand
        {
            get => _CancelCommand;
            set => SetProperty(ref _CancelCommand, value);
        }
        #endregion

        #region Methods

        private void CancelExecute()
        {
            RequestClose(new DialogResult(ButtonResult.Cancel));
        }

        private void AcceptExecute()
        {
            if (!IsValid)
                return;

            DialogParameters parameters = new DialogParameters();
            // The connection is returned under the key "serialPortSetting", next to "deviceType".
            parameters.Add("serialPortSetting", SelectedFoundDevice.Connection);
            parameters.Add("deviceType", SelectedFoundDevice.DeviceType);

            RequestClose(new DialogResult(ButtonResult.OK, parameters));
            
            
        }

        #endregion

        #region IDialogAware
        private void Notification_IsValidChanged(object sender, EventArgs e)
        {
            AcceptCommand.RaiseCanExecuteChanged();
        }


        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Only the handler is detached; the commands stay assigned.
        /// </summary>
        public void OnDialogClosed()
        {
            IsValidChanged -= Notification_IsValidChanged;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            var foundDevices = parameters.GetValue<IEnumerable<FoundDeviceModel>>("foundDevices");

            // ToList copies the sequence; a missing or null parameter leaves FoundDevices null.
            FoundDevices = foundDevices?.ToList();
        }

        public string Title => Properties.Resources.FoundDevices;

        #endregion

        #region Props

        public List<FoundDeviceModel> FoundDevices
        {
            get => _FoundDevices;
            set => SetProperty(ref _FoundDevices, value);
        }

        public FoundDeviceModel SelectedFoundDevice
        {
            get => _SelectedFoundDevice;
            set 
            { 
                SetProperty(ref _SelectedFoundDevice, value);
                // Clearing the selection to null disables Accept again.
                IsValid = SelectedFoundDevice != null;
            }
        }

        public event EventHandler IsValidChanged;

        public Dictionary<string, bool> Rules { get; set; }

        public bool IsValid
        {
            get => _IsValid;
            set
            {
                SetProperty(ref _IsValid, value);
                // IsValidChanged fires on every assignment, even when the value is unchanged.
                IsValidChanged?.Invoke(this, EventArgs.Empty);
            }

        }

        public event Action<IDialogResult> RequestClose;

        #endregion
    }
}
