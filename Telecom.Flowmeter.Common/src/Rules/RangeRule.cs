/*
 * Checks that a value bound in WPF lies within the inclusive range MinValue to MaxValue, and
 * writes the result into the wrapper's IsValid. Both Validate overloads lead to IsValid. It picks
 * a per-type checker from typeof(T), and that checker converts the input and both bounds through
 * GetValue. GetValidationResult then sets the wrapper flag and builds the error text from
 * resources. Any conversion failure is caught, so the wrapper is marked invalid instead of
 * throwing.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Controls;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.Properties;

namespace Telecom.Flowmeter.Common.Rules
{
    /// <summary>
    /// Правило проверки диапазона
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class RangeRule<T> : ValidationRule where T : struct
    {
        /// <summary>
        /// Each check overwrites this wrapper's IsValid, so the wrapper always holds the outcome of
        /// the latest check.
        /// </summary>
        private IWrapperValidate Wrapper { get; set; }

        public T MinValue { get; private set; }

        public T MaxValue { get; private set; }

        public RangeRule(IWrapperValidate wrapper, T minValue, T maxValue)
        {
            Wrapper = wrapper;
            MinValue = minValue;
            MaxValue = maxValue;

            // With UpdatedValue the rule runs after the source has been updated.
            // ValidatesOnTargetUpdated makes it run again whenever the source pushes a new value
            // to the target, which is how WrapperNumber.Validate re-runs it.
            ValidationStep = ValidationStep.UpdatedValue;
            ValidatesOnTargetUpdated = true;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) => IsValid(value);

        public override ValidationResult Validate(object value, CultureInfo cultureInfo, System.Windows.Data.BindingExpressionBase owner) => IsValid(value);

        /// <summary>
        /// Проверка валидности вводимых значений
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private ValidationResult IsValid(object value)
        {
            // Null counts as valid and leaves the wrapper's IsValid untouched.
            if (value == null)
                return new ValidationResult(true, null);

            // String input is parsed by Convert inside GetValue. Text that does not parse, or a
            // number too large for T, throws and lands in the catch below. Example: with T ushort
            // and a range of 0 to 100, "150" parses and fails the range check, while "70000"
            // overflows and is caught.
            try
            {
                if (typeof(T) == typeof(ushort))
                    return GetValidationResult(UshortIsValid(value));

                if (typeof(T) == typeof(short))
                    return GetValidationResult(ShortIsValid(value));

                if (typeof(T) == typeof(float))
                    return GetValidationResult(FloatIsValid(value));

                if (typeof(T) == typeof(uint))
                    return GetValidationResult(UintIsValid(value));

                if (typeof(T) == typeof(int))
                    return GetValidationResult(IntIsValid(value));

                if (typeof(T) == typeof(double))
                    return GetValidationResult(DoubleIsValid(value));

                if (typeof(T) == typeof(ulong))
                    return GetValidationResult(UlongIsValid(value));

                if (typeof(T) == typeof(long))
                    return GetValidationResult(LongIsValid(value));

                // A T outside the eight handled types is always invalid and gets its own message.
                Wrapper.IsValid = false;
                return new ValidationResult(false, Resources.UndefinedDataType);
            }
            catch
            {
                Wrapper.IsValid = false;
                return GetValidationResult(false);
            }
        }

        private ValidationResult GetValidationResult(bool result)
        {
            if (result)
            {
                Wrapper.IsValid = true;
                return new ValidationResult(true, null);
            }

            StringBuilder stringBuilder = new StringBuilder();
            // The message names the type and both bounds. For double and float it also gives the
            // current culture's decimal separator, so the user can see which separator parsing
            // expects.
            stringBuilder.Append(string.Format(Resources.DataTypeNumber, typeof(T).Name, MinValue, MaxValue));

            if (typeof(T) == typeof(double) || typeof(T) == typeof(float))
                stringBuilder.Append(string.Format(Resources.TheSeparator, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

            Wrapper.IsValid = false;
            return new ValidationResult(false, stringBuilder);
        }

        private bool UlongIsValid(object value)
        {
            var valueUlong = GetValue<ulong>(value);
            var minValue = GetValue<ulong>(MinValue);
            var maxValue = GetValue<ulong>(MaxValue);

            // Both ends are inclusive. Example: with a range of 0 to 100, 100 passes and 101
            // fails. The other checkers follow the same rule.
            return valueUlong >= minValue && valueUlong <= maxValue;
        }

        private bool LongIsValid(object value)
        {
            var valueLong = GetValue<long>(value);
            var minValue = GetValue<long>(MinValue);
            var maxValue = GetValue<long>(MaxValue);

            return valueLong >= minValue && valueLong <= maxValue;
        }

        private bool DoubleIsValid(object value)
        {
            var valueDouble = GetValue<double>(value);
            var minValue = GetValue<double>(MinValue);
            var maxValue = GetValue<double>(MaxValue);

            return valueDouble >= minValue && valueDouble <= maxValue;
        }

        private bool UintIsValid(object value)
        {
            var valueUint = GetValue<uint>(value);
            var minValue = GetValue<uint>(MinValue);
            var maxValue = GetValue<uint>(MaxValue);

            return valueUint >= minValue && valueUint <= maxValue;
        }

        private bool IntIsValid(object value)
        {
            var valueInt = GetValue<int>(value);
            var minValue = GetValue<int>(MinValue);
            var maxValue = GetValue<int>(MaxValue);

            return valueInt >= minValue && valueInt <= maxValue;
        }

        private bool UshortIsValid(object value)
        {
            var valueUShort = GetValue<ushort>(value);
            var minValue = GetValue<ushort>(MinValue);
            var maxValue = GetValue<ushort>(MaxValue);

            return valueUShort >= minValue && valueUShort <= maxValue;
        }

        private bool ShortIsValid(object value)
        {
            var valueShort = GetValue<short>(value);
            var minValue = GetValue<short>(MinValue);
            var maxValue = GetValue<short>(MaxValue);

            return valueShort >= minValue && valueShort <= maxValue;
        }

        private bool FloatIsValid(object value)
        {
            var valueFloat = GetValue<float>(value);
            var minValue = GetValue<float>(MinValue);
            var maxValue = GetValue<float>(MaxValue);

            return valueFloat >= minValue && valueFloat <= maxValue;
        }

        /// <summary>
        /// Привести значение к указанному типу
        /// </summary>
        /// <typeparam name="U"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        private U GetValue<U>(object value)
        {
            // The matching Convert method parses or narrows the value and throws OverflowException
            // when it is out of range, for example -1 to ushort. ChangeType then boxes the result
            // so the generic cast to U compiles. Callers always request the U that matches T.
            if (typeof(U) == typeof(ushort))
                return (U)Convert.ChangeType(Convert.ToUInt16(value), typeof(U));

            if (typeof(U) == typeof(short))
                return (U)Convert.ChangeType(Convert.ToInt16(value), typeof(U));

            if (typeof(U) == typeof(uint))
                return (U)Convert.ChangeType(Convert.ToUInt32(value), typeof(U));

            if (typeof(U) == typeof(int))
                return (U)Convert.ChangeType(Convert.ToInt32(value), typeof(U));

            if (typeof(U) == typeof(float))
                return (U)Convert.ChangeType(Convert.ToSingle(value), typeof(U));

            if (typeof(U) == typeof(double))
                return (U)Convert.ChangeType(Convert.ToDouble(value), typeof(U));

            if (typeof(U) == typeof(ulong))
                return (U)Convert.ChangeType(Convert.ToUInt64(value), typeof(U));

            if (typeof(U) == typeof(long))
                return (U)Convert.ChangeType(Convert.ToInt64(value), typeof(U));

            throw new NotSupportedException();
        }
    }
}
