/*
 * Holds a device's identification: type, serial number, firmware version and checksum. Every field
 * may be null to mean unknown, and each setter raises a property change for binding.
 */
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Models
{
    internal sealed class InformationModel : BindableBase
    {
        private string _DeviceType;
        private string _SerialNumber;
        private uint? _FirmwareVersion;
        private uint? _FirmwareChecksum;

        public string DeviceType
        {
            get => this._DeviceType;
            set => SetProperty(ref _DeviceType, value);
        }
        public string SerialNumber
        {
            get => this._SerialNumber;
            set => SetProperty(ref _SerialNumber, value);
        }
        public uint? FirmwareVersion
        {
            get => _FirmwareVersion;
            set => SetProperty(ref _FirmwareVersion, value);
        }
        public uint? FirmwareChecksum
        {
            get => _FirmwareChecksum;
            set => SetProperty(ref _FirmwareChecksum, value);
        }

        public InformationModel()
        {
            this.DeviceType = null;
            this.SerialNumber = null;
            this.FirmwareVersion = null;
            this.FirmwareChecksum = null;
        }

        public InformationModel(string deviceType,
                                string serialNumber,
                                uint? firmwareVersion,
                                uint? firmwareChecksum)
        {
            // Empty or whitespace-only strings become null, so a blank value and a missing value
            // look the same to bindings.
            this.DeviceType = string.IsNullOrWhiteSpace(deviceType) ? null : deviceType;
            this.SerialNumber = string.IsNullOrWhiteSpace(serialNumber) ? null : serialNumber;
            // The numeric values are stored as given, and null stays null.
            this.FirmwareVersion = firmwareVersion;
            this.FirmwareChecksum = firmwareChecksum;
        }
    }
}
