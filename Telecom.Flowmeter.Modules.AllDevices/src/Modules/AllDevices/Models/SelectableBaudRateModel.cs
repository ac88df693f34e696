using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.AllDevices.Models
{
    /// <summary>
    /// A baud rate the device search may probe; IsSelected is its check box in the list.
    /// </summary>
    public class SelectableBaudRateModel : BindableBase
    {
        private bool _IsSelected;

        public SelectableBaudRateModel(int baudRate)
        {
            BaudRate = baudRate;
        }

        public int BaudRate { get; }

        public bool IsSelected
        {
            get => _IsSelected;
            set => SetProperty(ref _IsSelected, value);
        }

        public override string ToString() => BaudRate.ToString();
    }
}
