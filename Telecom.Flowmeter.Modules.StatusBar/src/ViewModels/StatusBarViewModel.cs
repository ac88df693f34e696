/*
 * Supplies the status bar's connection, device name, device time and user name from the Modbus
 * service. Most properties read the service live when the binding asks. They refresh only when
 * this class raises PropertyChanged from the service's connection, tick and authorization events.
 * The constructor subscribes to these events and Dispose removes the same subscriptions.
 */
using System;
using System.Security.Principal;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;

namespace Telecom.Flowmeter.Modules.StatusBar.ViewModels
{
    /// <summary>
    /// What the status bar shows: the connection type and connected device, the last time the
    /// device (or a played session) reported, and the signed-in user.
    /// </summary>
    public class StatusBarViewModel : BindableBase, IDisposable
    {
        private readonly IModbus _modbusService;
        private DateTime? _DeviceTime;

        public StatusBarViewModel(IModbus modbusService)
        {
            _modbusService = modbusService;
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
            _modbusService.TickTime += ModbusService_TickTime;
            // AuthService is checked once here. If it is null now, sign-ins are not followed, and
            // UserName refreshes only on connection changes.
            if (_modbusService.AuthService != null)
                _modbusService.AuthService.AuthorizationEvent += AuthService_AuthorizationEvent;
        }

        public bool IsConnected => _modbusService.IsConnected;

        public ConnectionTypeEnum ConnectionType => _modbusService.ConnectionType;

        /// <summary>Name and serial number of the connected device; empty when none is connected.</summary>
        public string DeviceName
        {
            get
            {
                // IsConnected is checked first, so a device object still held after disconnection
                // shows as empty. Trim drops the trailing space when the serial number is empty.
                var device = _modbusService.IsConnected ? _modbusService.ConnectedDevice?.Device : null;
                return device == null ? string.Empty : $"{device.Name} {device.DisplaySerialNumber}".Trim();
            }
        }

        /// <summary>Null until the device reports its time after a connection.</summary>
        public DateTime? DeviceTime
        {
            get => _DeviceTime;
            private set => SetProperty(ref _DeviceTime, value);
        }

        public string UserName => _modbusService.AuthService?.CurrentUser?.Identity?.Name ?? string.Empty;

        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            // The last device time is cleared on disconnection so the bar does not keep showing
            // it. It is set again by the next tick.
            if (!_modbusService.IsConnected)
                DeviceTime = null;
            // These are computed properties with no setter, so each must be announced explicitly
            // to refresh its binding.
            RaisePropertyChanged(nameof(IsConnected));
            RaisePropertyChanged(nameof(ConnectionType));
            RaisePropertyChanged(nameof(DeviceName));
            RaisePropertyChanged(nameof(UserName));
        }

        private void ModbusService_TickTime(object sender, DateTime time)
        {
            DeviceTime = time;
        }

        private void AuthService_AuthorizationEvent(object sender, IIdentity identity)
        {
            RaisePropertyChanged(nameof(UserName));
        }

        public void Dispose()
        {
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
            _modbusService.TickTime -= ModbusService_TickTime;
            // This is the same null check as in the constructor, so the unsubscription matches the
            // subscription.
            if (_modbusService.AuthService != null)
                _modbusService.AuthService.AuthorizationEvent -= AuthService_AuthorizationEvent;
        }
    }
}
