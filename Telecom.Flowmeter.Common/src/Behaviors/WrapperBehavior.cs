/*
 * Binds a TextBox, CheckBox, ComboBox or Slider to the Value property of an IWrapperBinding
 * source, choosing the target property, converter and update trigger by control type. The binding
 * is built on attach and rebuilt each time Wrapper changes. An initialised wrapper enables the
 * control according to IsEnabled and adds validation: a numeric range rule for editable text boxes
 * and a selection rule for combo boxes. An uninitialised wrapper leaves the control disabled.
 * Range limits are decoded from the wrapper's MinValue and MaxValue bytes into its SystemType,
 * falling back to that type's own limits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interactivity;
using Telecom.Flowmeter.Common.Converters;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.Rules;
using Telecom.Flowmeter.Common.Properties;

namespace Telecom.Flowmeter.Common.Behaviors
{
    public class WrapperBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Defaults to true; changes re-apply enabling through IsEnabledPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
                nameof(IsEnabled), typeof(bool), typeof(WrapperBehavior), new PropertyMetadata(true, IsEnabledPropertyChanged));
        /// <summary>
        /// Every change rebuilds the binding via WrapperChangedCallBack.
        /// </summary>
        public static readonly DependencyProperty WrapperProperty = DependencyProperty.Register(nameof(Wrapper), typeof(IWrapperBinding), typeof(WrapperBehavior),
            new PropertyMetadata(WrapperChangedCallBack));
        /// <summary>
        /// Read only when a TextBox binding is built, so a later change takes effect on the next
        /// rebuild.
        /// </summary>
        public static readonly DependencyProperty StringFormatProperty = DependencyProperty.Register(nameof(StringFormat), typeof(string), typeof(WrapperBehavior), new PropertyMetadata(null));


        private static void IsEnabledPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var behavior = sender as WrapperBehavior;
            if (behavior == null)
                return;

            var targetButton = behavior.AssociatedObject;
            if (targetButton == null)
                return;

            if (behavior.Wrapper != null)
            {
                // The control is enabled only when the wrapper is initialised and the new value is
                // true; with no Wrapper, the control's IsEnabled is left as it is.
                targetButton.IsEnabled = behavior.Wrapper.IsInit && (bool)e.NewValue;
            }
        }

        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public IWrapperBinding Wrapper
        {
            get => GetValue(WrapperProperty) as IWrapperBinding;
            set => SetValue(WrapperProperty, value);
        }

        public string StringFormat
        {
            get => GetValue(StringFormatProperty) as string;
            set => SetValue(StringFormatProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // Covers a Wrapper set before attaching, when the change callback found no
            // AssociatedObject and returned early.
            AddBinding(Wrapper);
        }

        /// <summary>
        /// Runs for every Wrapper change, including changes before attach and changes to null;
        /// AddBinding handles both cases.
        /// </summary>
        private static void WrapperChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as WrapperBehavior).AddBinding(e.NewValue as IWrapperBinding);
        }

        private void AddBinding(IWrapperBinding wrapper)
        {
            bool isChanged = false;

            if (wrapper == null || AssociatedObject == null)
            {
                // When the wrapper is cleared, only a TextBox loses its binding; other control
                // types keep their previous binding.
                if (wrapper == null && AssociatedObject != null)
                    if (AssociatedObject is TextBox)
                        if (AssociatedObject.GetBindingExpression(TextBox.TextProperty) != null)
                            AssociatedObject.ClearValue(TextBox.TextProperty);

                return;
            }

            // GetBinding returns null for unsupported control types; the initialised branch then
            // throws, and the other branch binds nothing.
            var binding = GetBinding(wrapper);

            if (wrapper.IsInit)
            {
                // IsEnabled is applied here as well because IsEnabledPropertyChanged fires only
                // when that value changes.
                AssociatedObject.IsEnabled = IsEnabled;

                if (AssociatedObject is TextBox)
                {
                    AssociatedObject.SetBinding(TextBox.TextProperty, binding);
                    ApplyRules(binding, wrapper);

                }
                else if (AssociatedObject is CheckBox)
                {
                    AssociatedObject.SetBinding(CheckBox.IsCheckedProperty, binding);
                }
                else if (AssociatedObject is ComboBox)
                {
                    var combobox = AssociatedObject as ComboBox;
                    // Items must expose Name for display and Value for selection; the bound value
                    // passes through ConverterItemDescriptor before being matched against each
                    // item's Value.
                    combobox.DisplayMemberPath = "Name";
                    combobox.SelectedValuePath = "Value";

                    AssociatedObject.SetBinding(Selector.SelectedValueProperty, binding);
                    // Combo boxes get a SelectedRule built from the wrapper instead of a range
                    // rule.
                    binding.ValidationRules.Add(new SelectedRule(wrapper));
                }
                else if(AssociatedObject is Slider)
                {
                    AssociatedObject.SetBinding(Slider.ValueProperty, binding);
                }
                else
                {
                    // An initialised wrapper on any other control type is rejected.
                    throw new NotSupportedException();
                }
            }
            else
            {
                // isChanged stays false in this method, so a wrapper that is not yet initialised
                // always leaves the control disabled.
                AssociatedObject.IsEnabled = isChanged && IsEnabled;

                if (AssociatedObject is TextBox)
                {
                    AssociatedObject.SetBinding(TextBox.TextProperty, binding);
                }
                else if (AssociatedObject is CheckBox)
                {
                    AssociatedObject.SetBinding(CheckBox.IsCheckedProperty, binding);
                }
                else if (AssociatedObject is ComboBox)
                {
                    AssociatedObject.SetBinding(Selector.SelectedValueProperty, binding);
                }
                else if (AssociatedObject is Slider)
                {
                    AssociatedObject.SetBinding(Slider.ValueProperty, binding);
                }
            }

            if (AssociatedObject is TextBox)
            {
                var box = AssociatedObject as TextBox;
                // Pushes the current text to the source at once so the validation rules run now
                // instead of waiting for LostFocus; every TextBox path that reaches here has set
                // this binding.
                box.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }

        private Binding GetBinding(IWrapperBinding wrapper)
        {
            if (AssociatedObject is TextBox)
            {
                // Writes back when the box loses focus rather than on each keystroke; a null value
                // or an unresolved path displays Resources.Missing.
                return new Binding("Value")
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                    Source = wrapper,
                    TargetNullValue = Resources.Missing,
                    FallbackValue = Resources.Missing,
                    StringFormat = StringFormat
                };
            }
            else if (AssociatedObject is CheckBox)
            {
                // ConverterNumberToBool maps the numeric value to the check state, and changes
                // write back as soon as IsChecked changes.
                return new Binding("Value")
                {
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = wrapper,
                    Converter = new ConverterNumberToBool()
                };
            }
            else if (AssociatedObject is ComboBox)
            {
                return new Binding("Value")
                {
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = wrapper,
                    Converter = new ConverterItemDescriptor()
                };
            }
            else if(AssociatedObject is Slider)
            {
                // nameof(Slider.Value) is the string "Value", so this binds the wrapper's Value
                // like the other cases.
                return new Binding(nameof(Slider.Value))
                {
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Source = wrapper,
                    Converter = new ConverterToDouble()
                };
            }
            else
            {
                return null;
            }
        }

        private void ApplyRules(Binding binding, IWrapperBinding wrapper)
        {
            // A read-only TextBox gets no range rule because its text cannot be edited.
            if (AssociatedObject is TextBox && ((TextBox)AssociatedObject).IsReadOnly)
                return;

            try
            {
                // Only these eight numeric types get a range rule; any other SystemType leaves the
                // binding without one.
                if (wrapper.SystemType == typeof(ushort))
                    NumberRule<ushort>(binding, wrapper);
                else if (wrapper.SystemType == typeof(short))
                    NumberRule<short>(binding, wrapper);
                else if (wrapper.SystemType == typeof(uint))
                    NumberRule<uint>(binding, wrapper);
                else if (wrapper.SystemType == typeof(int))
                    NumberRule<int>(binding, wrapper);
                else if (wrapper.SystemType == typeof(float))
                    NumberRule<float>(binding, wrapper);
                else if (wrapper.SystemType == typeof(ulong))
                    NumberRule<ulong>(binding, wrapper);
                else if (wrapper.SystemType == typeof(long))
                    NumberRule<long>(binding, wrapper);
                else if (wrapper.SystemType == typeof(double))
                    NumberRule<double>(binding, wrapper);
            }
            catch
            {
                throw;
            }
        }

        private void NumberRule<T>(Binding binding, IWrapperBinding wrapper) where T : struct
        {
            // The rule receives the wrapper and the limits decoded as T from its raw byte arrays.
            binding.ValidationRules.Add(new RangeRule<T>(wrapper, GetMinValue<T>(wrapper.MinValue), GetMaxValue<T>(wrapper.MaxValue)));
        }

        #region NumberRule

        /// <summary>
        /// Decodes a lower bound. Null bytes give T's MinValue; otherwise BitConverter reads from
        /// index 0 in the machine's byte order, so the array must hold at least the size of T.
        /// Example: a ushort with bytes 0x0A, 0x00 on a little-endian machine gives 10. For float
        /// and double the fallback is the most negative finite value, not the smallest positive
        /// one.
        /// </summary>
        private T GetMinValue<T>(byte[] value) where T : struct
        {
            if (typeof(T) == typeof(UInt16))
            {
                if (value == null)
                    return (T)Convert.ChangeType(UInt16.MinValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToUInt16(value, 0), typeof(T));

            }
            else if (typeof(T) == typeof(Int16))
            {
                if (value == null)
                    return (T)Convert.ChangeType(Int16.MinValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToInt16(value, 0), typeof(T));

            }
            else if (typeof(T) == typeof(Single))
            {
                if (value == null)
                    return (T)Convert.ChangeType(Single.MinValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToSingle(value, 0), typeof(T));
            }
            else if (typeof(T) == typeof(Double))
            {
                if (value == null)
                    return (T)Convert.ChangeType(Double.MinValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToDouble(value, 0), typeof(T));
            }
            else if (typeof(T) == typeof(UInt32))
            {
                if (value == null)
                    return (T)Convert.ChangeType(UInt32.MinValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToUInt32(value, 0), typeof(T));
            }
            else if (typeof(T) == typeof(Int32))
            {
                if (value == null)
                    return (T)Convert.ChangeType(Int32.MinValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToInt32(value, 0), typeof(T));
            }
            else if (typeof(T) == typeof(UInt64))
            {
                if (value == null)
                    return (T)Convert.ChangeType(UInt64.MinValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToUInt64(value, 0), typeof(T));
            }
            else if (typeof(T) == typeof(Int64))
            {
                if (value == null)
                    return (T)Convert.ChangeType(Int64.MinValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToInt64(value, 0), typeof(T));
            }

            // Not reached through NumberRule, which passes only the eight handled types.
            return default(T);
        }

        /// <summary>
        /// Mirrors GetMinValue for the upper bound; null bytes give T's MaxValue.
        /// </summary>
        private T GetMaxValue<T>(byte[] value) where T : struct
        {
            if (typeof(T) == typeof(UInt16))
            {
                if (value == null)
                    return (T)Convert.ChangeType(UInt16.MaxValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToUInt16(value, 0), typeof(T));

            }
            else if (typeof(T) == typeof(Int16))
            {
                if (value == null)
                    return (T)Convert.ChangeType(Int16.MaxValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToInt16(value, 0), typeof(T));
            }
            else if (typeof(T) == typeof(Single))
            {
                if (value == null)
                    return (T)Convert.ChangeType(Single.MaxValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToSingle(value, 0), typeof(T));
            }
            else if (typeof(T) == typeof(Double))
            {
                if (value == null)
                    return (T)Convert.ChangeType(Double.MaxValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToDouble(value, 0), typeof(T));
            }
            else if (typeof(T) == typeof(UInt32))
            {
                if (value == null)
                    return (T)Convert.ChangeType(UInt32.MaxValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToUInt32(value, 0), typeof(T));
            }
            else if (typeof(T) == typeof(Int32))
            {
                if (value == null)
                    return (T)Convert.ChangeType(Int32.MaxValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToInt32(value, 0), typeof(T));
            }
            else if (typeof(T) == typeof(UInt64))
            {
                if (value == null)
                    return (T)Convert.ChangeType(UInt64.MaxValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToUInt64(value, 0), typeof(T));
            }
            else if (typeof(T) == typeof(Int64))
            {
                if (value == null)
                    return (T)Convert.ChangeType(Int64.MaxValue, typeof(T));

                return (T)Convert.ChangeType(BitConverter.ToInt64(value, 0), typeof(T));
            }

            return default(T);
        }
        #endregion
    }
}
