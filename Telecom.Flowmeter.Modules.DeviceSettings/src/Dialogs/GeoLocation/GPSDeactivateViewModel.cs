/*
 * Backs a dialog that asks for a 12-character password before GPS is deactivated, and closes with
 * OK and the entered text under the "password" key. The constructor subscribes to the Modbus
 * service's connection events and OnDialogClosed detaches that handler. A disconnection while the
 * dialog is open closes it with Abort. A key-down command checks the Caps Lock toggle to show or
 * hide a warning.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeoLocation
{
    internal class GPSDeactivateViewModel : BindableBase, IDialogAware, IDisposable
    {
        private string _Password;
        private IModbus _modbusService;
        private DelegateCommand _AcceptCommand;
        private DelegateCommand _KeyDownCommand;
        private Visibility _isCapsLockOn = Visibility.Collapsed;

        public GPSDeactivateViewModel(IModbus modbusService)
        {
            _modbusService = modbusService;
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;

            // Accept stays disabled unless the password is exactly 12 characters, so a null or
            // 11-character entry keeps the button off.
            AcceptCommand = new DelegateCommand(AcceptExecute, () => Password != null && Password.Length == 12);
            KeyDownCommand = new DelegateCommand(KeyDownExecute);
        }

        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            if (e.ConnectionType == ConnectionTypeEnum.Disconnection)
            {
                // RequestClose is raised through the application dispatcher, so the close runs on
                // the UI thread whichever thread reported the disconnection.
                DispatcherExtension.Dispatcher.Invoke(() => { RequestClose.Invoke(new DialogResult(ButtonResult.Abort)); });
            }
        }

        private void KeyDownExecute()
        {
            // Only the Toggled bit is kept, so the warning follows Caps Lock's on/off state rather
            // than whether the key is physically held down.
            KeyStates pressed = (Keyboard.GetKeyStates(Key.CapsLock) & KeyStates.Toggled);

            if (pressed == KeyStates.Toggled)
            {
                IsCapsLockOn = Visibility.Visible;
            }
            else
            {
                IsCapsLockOn = Visibility.Collapsed;
            }
        }


        private void AcceptExecute()
        {
            var p = new DialogParameters();
            p.Add("password", Password);
            RequestClose.Invoke(new DialogResult(ButtonResult.OK, p));
        }

        public Visibility IsCapsLockOn
        {
            get => _isCapsLockOn;
            set => SetProperty(ref _isCapsLockOn, value);
        }

        public string Password
        {
            get => _Password;
            set
            {
                SetProperty(ref _Password, value);
                // Re-evaluates the accept predicate on every change, so the button enables as soon
                // as the twelfth character is typed.
                AcceptCommand.RaiseCanExecuteChanged();
            }
        }

        public string Title => Resources.DeactivatingGPS;

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
            // Detaches the handler attached in the constructor, so a later disconnection cannot
            // try to close a dialog that is already closed.
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        public void Dispose()
        {
            _modbusService = null;

            AcceptCommand = null;
            KeyDownCommand = null;
        }

        public DelegateCommand AcceptCommand
        {
            get => _AcceptCommand;
            private set => SetProperty(ref _AcceptCommand, value);
        }

        public DelegateCommand KeyDownCommand
        {
            get => _KeyDownCommand;
            private set => SetProperty(ref _KeyDownCommand, value);
        }
    }
}
