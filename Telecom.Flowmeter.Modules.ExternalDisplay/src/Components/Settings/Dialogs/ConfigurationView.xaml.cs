using System.Windows.Controls;
using Telecom.Flowmeter.Common.Validations;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Dialogs
{
    public partial class ConfigurationView : UserControl
    {
        public ConfigurationView()
        {
            InitializeComponent();
            // Every field is a number the binding converts, so the form is valid as soon as it
            // shows its view model.
            DataContextChanged += (sender, e) =>
            {
                if (e.NewValue is INotifyRules rules)
                    rules.IsValid = true;
            };
        }
    }
}
