using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.Models
{
    /// <summary>
    /// A register as the registers screen and the selection dialog show it: the device register it
    /// stands for, the bytes last read, the value being edited (DisplayValue) and whether it is
    /// checked and shown.
    /// </summary>
    public class RegisterModel : BindableBase
    {
        private readonly BusinessAccess.Models.RegisterModel _register;
        private byte[] _value;
        private object _editValue;
        private bool _isEdit;
        private bool _isValid = true;
        private bool _isSelected;
        // Held as its number (0 is Visible), so the model loads where PresentationCore is absent.
        private int _visibility;

        public RegisterModel(BusinessAccess.Models.RegisterModel register)
        {
            _register = register;
            _value = register.Value;
        }

        public ushort Address => _register.Address;

        public string Name => _register.Name;

        public string Description => _register.Description;

        /// <summary>
        /// The description where the register has one, else its name.
        /// </summary>
        public string DisplayName => string.IsNullOrEmpty(Description) ? Name : Description;

        public bool IsSystem => _register.IsSystem;

        public bool IsReadOnly => _register.IsReadOnly;

        public List<PermissionModel> Permissions => _register.Permissions ?? new List<PermissionModel>();

        public RegisterCodeModel RegisterCode => _register.RegisterCode;

        public Type RegisterSystemType => _register.RegisterSystemType;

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

        /// <summary>
        /// The bytes last read from (or written to) the device.
        /// </summary>
        public byte[] Value
        {
            get => _value;
            set
            {
                if (SetProperty(ref _value, value) && !IsEdit)
                    RaisePropertyChanged(nameof(DisplayValue));
            }
        }

        /// <summary>
        /// The value as its register type; setting it starts an edit, the text is taken as the
        /// register's type and IsValid tells whether it is one within the register's bounds.
        /// </summary>
        public object DisplayValue
        {
            get
            {
                if (IsEdit)
                    return _editValue;
                try { return Value?.Convert(RegisterSystemType); }
                catch (Exception) { return null; }
            }
            set
            {
                _editValue = Parse(value);
                IsValid = _editValue != null && InBounds(_editValue);
                IsEdit = true;
                RaisePropertyChanged();
            }
        }

        public bool IsEdit
        {
            get => _isEdit;
            private set => SetProperty(ref _isEdit, value);
        }

        public bool IsValid
        {
            get => _isValid;
            private set => SetProperty(ref _isValid, value);
        }

        /// <summary>
        /// Drops the edited value; DisplayValue shows the read value again.
        /// </summary>
        public void CancelEdit()
        {
            _editValue = null;
            IsEdit = false;
            IsValid = true;
            RaisePropertyChanged(nameof(DisplayValue));
        }

        /// <summary>
        /// The edited value was written: it becomes the register's value.
        /// </summary>
        public void EndEdit()
        {
            var written = _editValue.Convert();
            _editValue = null;
            IsEdit = false;
            Value = written;
            RaisePropertyChanged(nameof(DisplayValue));
        }

        private object Parse(object value)
        {
            if (value == null || RegisterSystemType == null)
                return null;
            if (RegisterSystemType == typeof(string))
                return value.ToString();
            try
            {
                var text = value as string;
                return text == null
                    ? System.Convert.ChangeType(value, RegisterSystemType, CultureInfo.InvariantCulture)
                    : System.Convert.ChangeType(text.Trim().Replace(',', '.'), RegisterSystemType, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private bool InBounds(object value)
        {
            if (!(value is IComparable comparable) || value is string)
                return true;
            var min = _register.MinValue?.Convert(RegisterSystemType);
            var max = _register.MaxValue?.Convert(RegisterSystemType);
            return (min == null || comparable.CompareTo(min) >= 0) && (max == null || comparable.CompareTo(max) <= 0);
        }
    }
}
