/*
 * Bindable model holding the configured device's type, serial number and firmware number. Each
 * setter goes through Prism's SetProperty, which raises PropertyChanged only when the new value
 * differs from the stored one.
 */
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Models
{
    /// <summary>
    /// Модель идентификации конфигурируемого устройства
    /// </summary>
    internal sealed class DeviceIdentModel : BindableBase
    {
        private string _deviceType;
        private string _serialNumber;
        private int _firmware;

        public string DeviceType
        {
            get { return _deviceType; }
            set { SetProperty(ref _deviceType, value); }
        }

        public int Firmware
        {
            get { return _firmware; }
            set { SetProperty(ref _firmware, value); }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { SetProperty(ref _serialNumber, value); }
        }
    }
}
