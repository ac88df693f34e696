/*
 * Marks the wrapper invalid while the bound ComboBox has no selected item. Only the overload that
 * receives the binding owner performs the check; the plain overload always reports valid.
 */
using System.Globalization;
using System.Windows.Controls;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.Properties;

namespace Telecom.Flowmeter.Common.Rules
{
    internal class SelectedRule : ValidationRule
    {
        private IWrapperValidate Wrapper { get; set; }

        public SelectedRule(IWrapperValidate wrapper)
        {
            Wrapper = wrapper;
            ValidationStep = ValidationStep.UpdatedValue;
            ValidatesOnTargetUpdated = true;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo, System.Windows.Data.BindingExpressionBase owner)
        {
            // For any target other than a ComboBox, the base overload is used. It calls the plain
            // overload, so the result is always valid.
            if(!(owner.Target is ComboBox comboBox))
                return base.Validate(value, cultureInfo, owner);

            if (comboBox.SelectedItem == null)
            {
                Wrapper.IsValid = false;
                return new ValidationResult(false, Resources.NoValueSelected);
            }

            Wrapper.IsValid = true;
            return new ValidationResult(true, null);
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
            => ValidationResult.ValidResult;
    }
}
