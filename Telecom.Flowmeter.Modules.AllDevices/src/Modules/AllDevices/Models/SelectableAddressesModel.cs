using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.AllDevices.Models
{
    /// <summary>
    /// A slave address the device search may probe; IsSelected is its check box in the list.
    /// </summary>
    public class SelectableAddressesModel : BindableBase
    {
        private bool _IsSelected;

        public SelectableAddressesModel(byte address)
        {
            Address = address;
        }

        public byte Address { get; }

        public bool IsSelected
        {
            get => _IsSelected;
            set => SetProperty(ref _IsSelected, value);
        }

        public override string ToString() => Address.ToString();
    }
}
