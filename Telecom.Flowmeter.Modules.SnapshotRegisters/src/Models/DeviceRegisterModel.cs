/*
 * Wraps a RegisterModel for a grid row and keeps its raw bytes and an editable typed value in
 * step. Setting Value raises TypedValue, which converts the bytes to RegisterSystemType, and
 * resets WriteableValue to it, so a fresh read replaces any unsaved edit. WriteableValue parses
 * text to that type, and IsValid reports whether the parse succeeded.
 */
using System;
using System.Globalization;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Models
{
    /// <summary>
    /// A device register as a row shows it: Value holds the bytes last read, WriteableValue the
    /// typed value the user may edit and write (text is parsed as the register's type).
    /// </summary>
    internal sealed class DeviceRegisterModel : BindableBase
    {
        private byte[] _value;
        private object _writeableValue;
        private bool _isValid;

        public DeviceRegisterModel(RegisterModel register)
        {
            Register = register;
            // Goes through the setter so WriteableValue and IsValid start from the register's
            // bytes; if those bytes are null, SetProperty sees no change, and WriteableValue stays
            // null and IsValid false.
            Value = register.Value;
        }

        public RegisterModel Register { get; }

        public ushort Address => Register.Address;

        public string Name => Register.Name;

        public string Description => Register.Description;

        public RegisterCodeModel RegisterCode => Register.RegisterCode;

        public Type RegisterSystemType => Register.RegisterSystemType;

        public bool IsReadOnly => Register.IsReadOnly;

        public byte[] Value
        {
            get => _value;
            set
            {
                // SetProperty compares arrays by reference, so only a new array instance refreshes
                // TypedValue and WriteableValue.
                if (SetProperty(ref _value, value))
                {
                    RaisePropertyChanged(nameof(TypedValue));
                    WriteableValue = TypedValue;
                }
            }
        }

        public object TypedValue => Value.Convert(RegisterSystemType);

        public object WriteableValue
        {
            get => _writeableValue;
            set
            {
                var typed = value;
                if (value is string text && RegisterSystemType != typeof(string))
                {
                    // Commas become dots, so "1,5" parses as 1.5 under the invariant culture; any
                    // failure, such as "abc" or "70000" for a ushort, stores null.
                    try { typed = System.Convert.ChangeType(text.Replace(',', '.'), RegisterSystemType, CultureInfo.InvariantCulture); }
                    catch (Exception) { typed = null; }
                }
                SetProperty(ref _writeableValue, typed);
                // A null value, parsed or passed in, marks the row invalid.
                IsValid = typed != null;
            }
        }

        public bool IsValid
        {
            get => _isValid;
            private set => SetProperty(ref _isValid, value);
        }
    }
}
