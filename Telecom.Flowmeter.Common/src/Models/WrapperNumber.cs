/*
 * Wraps a numeric struct value for editing under WPF validation. Value raises change notifications
 * through BindableBase. IsValid is set from outside, by rules such as RangeRule through
 * IWrapperValidate, and each set raises IsValidChanged. IsChanged compares the hash of Value with
 * the hash taken at construction. The bounds are byte arrays, either converted from the
 * constructor's T bounds or taken lazily from WrapperBase's type limits. The > and < operators
 * compare two wrappers by converting Value to the primitive type that T names.
 */
using System;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Common.Models
{
    /// <summary>
    /// Обертка для валидации значений
    /// </summary>
    /// <typeparam name="T">Обвватываемый тип</typeparam>
    public class WrapperNumber<T> : WrapperBase, IWrapperBinding, IWrapperValidate
        where T : struct
    {
        /// <summary>
        /// Событие изменения валидности поля
        /// </summary>
        public event EventHandler<bool> IsValidChanged;
        /// <summary>
        /// Hash of Value taken at construction. Example: for an int, 5 hashes to 5, so setting
        /// Value to 7 makes IsChanged true, and setting it back to 5 makes it false again.
        /// </summary>
        private int _valueHash;
        private bool _IsValid = true;

        private byte[] _MinValue;
        private byte[] _MaxValue;
        private T _Value;

        public WrapperNumber(T value, T minValue, T maxValue)
        {
            Value = value;

            // Bounds given here are stored already converted, so the lazy MinValue and MaxValue
            // getters never fall back to the full range of the type.
            MinValue = ModbusConverter.Convert(minValue, SystemType);
            MaxValue = ModbusConverter.Convert(maxValue, SystemType);

            _valueHash = Value.GetHashCode();
        }

        /// <summary>
        /// Without bounds, MinValue and MaxValue stay null until first read and then take the whole
        /// range of T. For a T outside WrapperBase's eight types, that first read throws
        /// NotSupportedException.
        /// </summary>
        public WrapperNumber(T value)
        {
            Value = value;
            _valueHash = Value.GetHashCode();
        }

        public bool IsChanged => Value.GetHashCode() != _valueHash;

        public bool IsValid
        {
            // IsInit is always true here, so IsValid reads back what was last set, starting as
            // true.
            get => IsInit && _IsValid;
            set
            {
                SetProperty(ref _IsValid, value);
                // SetProperty raises PropertyChanged only when the value differs, but
                // IsValidChanged fires on every set, even one that repeats the value.
                IsValidChanged?.Invoke(this, IsValid);
            }
        }

        public Type SystemType => typeof(T);

        public byte[] MinValue 
        {
            get { return _MinValue ?? (_MinValue = GetMinValue(SystemType)); }
            private set { _MinValue = value; }
        }

        public byte[] MaxValue
        {
            get { return _MaxValue ?? (_MaxValue = GetMaxValue(SystemType)); }
            private set { _MaxValue = value; }
        }

        public T Value
        {
            get { return _Value; }
            set { SetProperty(ref _Value, value); }
        }

        public bool IsInit => true;

        public bool Validate()
        {
            // Raising PropertyChanged for Value makes bound targets reload it, so rules built with
            // ValidatesOnTargetUpdated, such as RangeRule, can run again and set IsValid before it
            // is read.
            RaisePropertyChanged(nameof(Value));
            return IsValid;
        }

        /// <summary>
        /// Returns the wrapped type, not the wrapper's runtime type; the operators below use it to
        /// choose the primitive type.
        /// </summary>
        public Type GetType()
            => typeof(T);

        #region Logic Operator
        /// <summary>
        /// Value is converted to the primitive that T names and then compared. Example: two
        /// WrapperNumber&lt;int&gt; holding 5 and 3 give 5 &gt; 3, which is true. A T of long,
        /// ulong or any unlisted type ends in FormatException.
        /// </summary>
        public static bool operator >(WrapperNumber<T> a, WrapperNumber<T> b)
        {
            if (a.GetType() != b.GetType())
                throw new FormatException();

            Type type = a.GetType();

            if (type == typeof(float))
            {
                float valueA = Convert.ToSingle(a.Value);
                float valueB = Convert.ToSingle(b.Value);
                return valueA > valueB;
            }

            if (type == typeof(ushort))
            {
                ushort valueA = Convert.ToUInt16(a.Value);
                ushort valueB = Convert.ToUInt16(b.Value);
                return valueA > valueB;
            }

            if (type == typeof(uint))
            {
                uint valueA = Convert.ToUInt32(a.Value);
                uint valueB = Convert.ToUInt32(b.Value);
                return valueA > valueB;
            }

            if (type == typeof(double))
            {
                double valueA = Convert.ToDouble(a.Value);
                double valueB = Convert.ToDouble(b.Value);
                return valueA > valueB;
            }

            if (type == typeof(int))
            {
                int valueA = Convert.ToInt32(a.Value);
                int valueB = Convert.ToInt32(b.Value);
                return valueA > valueB;
            }

            if (type == typeof(short))
            {
                short valueA = Convert.ToInt16(a.Value);
                short valueB = Convert.ToInt16(b.Value);
                return valueA > valueB;
            }

            if (type == typeof(byte))
            {
                byte valueA = Convert.ToByte(a.Value);
                byte valueB = Convert.ToByte(b.Value);
                return valueA > valueB;
            }

            throw new FormatException();
        }

        /// <summary>
        /// Has the same branches as the &gt; operator, with the same supported types and the same
        /// FormatException for any other type.
        /// </summary>
        public static bool operator <(WrapperNumber<T> a, WrapperNumber<T> b)
        {
            if (a.GetType() != b.GetType())
                throw new FormatException();

            Type type = a.GetType();

            if (type == typeof(float))
            {
                float valueA = Convert.ToSingle(a.Value);
                float valueB = Convert.ToSingle(b.Value);
                return valueA < valueB;
            }

            if (type == typeof(ushort))
            {
                ushort valueA = Convert.ToUInt16(a.Value);
                ushort valueB = Convert.ToUInt16(b.Value);
                return valueA < valueB;
            }

            if (type == typeof(uint))
            {
                uint valueA = Convert.ToUInt32(a.Value);
                uint valueB = Convert.ToUInt32(b.Value);
                return valueA < valueB;
            }

            if (type == typeof(double))
            {
                double valueA = Convert.ToDouble(a.Value);
                double valueB = Convert.ToDouble(b.Value);
                return valueA < valueB;
            }

            if (type == typeof(int))
            {
                int valueA = Convert.ToInt32(a.Value);
                int valueB = Convert.ToInt32(b.Value);
                return valueA < valueB;
            }

            if (type == typeof(short))
            {
                short valueA = Convert.ToInt16(a.Value);
                short valueB = Convert.ToInt16(b.Value);
                return valueA < valueB;
            }

            if (type == typeof(byte))
            {
                byte valueA = Convert.ToByte(a.Value);
                byte valueB = Convert.ToByte(b.Value);
                return valueA < valueB;
            }

            throw new FormatException();
        }
        #endregion
    }
}
