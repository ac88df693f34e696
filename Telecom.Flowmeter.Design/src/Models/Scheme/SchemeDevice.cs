/*
 * Holds the device name, serial number and diagnostic text of a scheme caption for binding. Each
 * setter goes through SetProperty, which stores the value and notifies only when it differs from
 * the current one.
 */
using Prism.Mvvm;

namespace Telecom.Flowmeter.Design.Models.Scheme
{
    /// <summary>
    /// The device caption of a mnemonic scheme.
    /// </summary>
    public class SchemeDevice : BindableBase
    {
        private string _DeviceName;
        private string _SerialNumber;
        private string _Diagnostic;

        public string DeviceName
        {
            get => _DeviceName;
            set => SetProperty(ref _DeviceName, value);
        }

        public string SerialNumber
        {
            get => _SerialNumber;
            set => SetProperty(ref _SerialNumber, value);
        }

        public string Diagnostic
        {
            get => _Diagnostic;
            set => SetProperty(ref _Diagnostic, value);
        }
    }
}
