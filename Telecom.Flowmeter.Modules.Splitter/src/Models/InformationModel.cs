/*
 * Holds a device's identity values (type, serial number, firmware version and checksum) as
 * bindable properties. Each setter goes through Prism's SetProperty, which raises PropertyChanged
 * only when the new value differs from the stored one.
 */
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.Splitter.Models
{
    internal sealed class InformationModel : BindableBase
    {
        #region Fields

        private string _DeviceType;
        private string _SerialNumber;
        private uint? _FirmwareVersion;
        private uint? _FirmwareChecksum;

        #endregion

        #region Properties

        public string DeviceType
        {
            get => _DeviceType;
            set => SetProperty(ref _DeviceType, value);
        }

        public string SerialNumber
        {
            get => _SerialNumber;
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

        #endregion

        #region Constructors

        /// <summary>
        /// The fields already start as null, so these assignments change nothing and raise no
        /// change notifications.
        /// </summary>
        public InformationModel()
        {
            DeviceType       = null ;
            SerialNumber     = null ;
            FirmwareVersion  = null ;
            FirmwareChecksum = null ;
        }

        /// <summary>
        /// Blank or whitespace-only strings are stored as null, so "  " and null both leave
        /// DeviceType unset. The firmware values are kept as given, null included.
        /// </summary>
        public InformationModel(string deviceType, string serialNumber, uint? firmwareVersion, uint? firmwareChecksum)
        {
            DeviceType = string.IsNullOrWhiteSpace(deviceType) ? null : deviceType;
            SerialNumber = string.IsNullOrWhiteSpace(serialNumber) ? null : serialNumber;
            FirmwareVersion = firmwareVersion;
            FirmwareChecksum = firmwareChecksum;
        }

        #endregion

    }
}
