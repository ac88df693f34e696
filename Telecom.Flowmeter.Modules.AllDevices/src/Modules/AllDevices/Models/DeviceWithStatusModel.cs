using System;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;

namespace Telecom.Flowmeter.Modules.AllDevices.Models
{
    /// <summary>
    /// A saved device in the list together with whether it is the device connected now; the
    /// status follows the Modbus service's connection until the row is disposed.
    /// </summary>
    public class DeviceWithStatusModel : BindableBase, IDisposable
    {
        private readonly IModbus _modbusService;

        public DeviceWithStatusModel(DeviceModel device, IModbus modbusService)
        {
            BaseDevice = device;
            _modbusService = modbusService;
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;
        }

        public DeviceModel BaseDevice { get; }

        public bool IsConnected => _modbusService.IsConnected && _modbusService.ConnectedDevice?.Device?.Id == BaseDevice.Id;

        private void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            RaisePropertyChanged(nameof(IsConnected));
        }

        public void Dispose()
        {
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
        }
    }
}
