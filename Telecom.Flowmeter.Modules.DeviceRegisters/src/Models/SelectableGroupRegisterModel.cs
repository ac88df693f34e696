using System.Windows;
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.Models
{
    /// <summary>
    /// A register group as a row of the selection dialog's group list.
    /// </summary>
    public class SelectableGroupRegisterModel : BindableBase
    {
        private bool _isSelected;
        // Held as its number (0 is Visible), so the model loads where PresentationCore is absent.
        private int _visibility;

        public SelectableGroupRegisterModel(GroupRegistersModel groupRegisters)
        {
            GroupRegisters = groupRegisters;
        }

        public GroupRegistersModel GroupRegisters { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public Visibility Visibility
        {
            get => (Visibility)_visibility;
            set
            {
                if (_visibility == (int)value)
                    return;
                _visibility = (int)value;
                RaisePropertyChanged();
            }
        }
    }
}
