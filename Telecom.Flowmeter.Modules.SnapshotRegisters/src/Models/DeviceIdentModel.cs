/*
 * Holds a device's type, firmware number and serial number as bindable properties, so any bound
 * view is notified when the snapshot loader or other code assigns them.
 */
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Models
{
    internal sealed class DeviceIdentModel : BindableBase
    {
        private string _DeviceType;
        private string _SerialNumber;
        private int _Firmware;       

        public string DeviceType 
        {
            get => _DeviceType;
            set => SetProperty(ref _DeviceType, value);  
        }

        public int Firmware
        {
            get => _Firmware;
            set => SetProperty(ref _Firmware, value);  
        }

        public string SerialNumber
        {
            get => _SerialNumber;
            set => SetProperty(ref _SerialNumber, value); 
        }
    }
}
