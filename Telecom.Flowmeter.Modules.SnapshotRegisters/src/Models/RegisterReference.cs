using System;
using Prism.Mvvm;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Enums;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Models
{
    /// <summary>
    /// One grid row: the device register, the snapshot's register of the same name, or both.
    /// A row can be selected (to write the stored value to the device) only when it has both and
    /// the device register is writable.
    /// </summary>
    internal sealed class RegisterReference : BindableBase
    {
        private DeviceRegisterModel _deviceRegister;
        private StorageRegisterModel _storageRegister;
        private bool _isSelected;
        private ValueStateEnum _displayState;

        public DeviceRegisterModel DeviceRegister
        {
            get => _deviceRegister;
            set
            {
                if (_deviceRegister != null) _deviceRegister.PropertyChanged -= DeviceRegisterChanged;
                SetProperty(ref _deviceRegister, value);
                if (_deviceRegister != null) _deviceRegister.PropertyChanged += DeviceRegisterChanged;
                RaiseDerived();
            }
        }

        public StorageRegisterModel StorageRegister
        {
            get => _storageRegister;
            set
            {
                SetProperty(ref _storageRegister, value);
                RaiseDerived();
            }
        }

        /// <summary>
        /// Called after every change of IsSelected.
        /// </summary>
        public Action SelectionCallback { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                SelectionCallback?.Invoke();
            }
        }

        public ValueStateEnum DisplayState
        {
            get => _displayState;
            set => SetProperty(ref _displayState, value);
        }

        public string RegisterName => DeviceRegister?.Name ?? StorageRegister?.Name;

        public bool CanBeSelected => DeviceRegister != null && StorageRegister != null && !DeviceRegister.IsReadOnly;

        public bool RegisterCanBeRead => DeviceRegister != null;

        public bool RegisterCanBeWrite => DeviceRegister != null && !DeviceRegister.IsReadOnly;

        /// <summary>
        /// The device's value and the stored one, compared as values of the register's type.
        /// </summary>
        public bool ValuesIsEqual => DeviceRegister != null && StorageRegister != null &&
                                     Equals(DeviceRegister.TypedValue, StorageRegister.Value);

        private void DeviceRegisterChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DeviceRegisterModel.Value))
                RaisePropertyChanged(nameof(ValuesIsEqual));
        }

        private void RaiseDerived()
        {
            RaisePropertyChanged(nameof(RegisterName));
            RaisePropertyChanged(nameof(CanBeSelected));
            RaisePropertyChanged(nameof(RegisterCanBeRead));
            RaisePropertyChanged(nameof(RegisterCanBeWrite));
            RaisePropertyChanged(nameof(ValuesIsEqual));
        }
    }
}
