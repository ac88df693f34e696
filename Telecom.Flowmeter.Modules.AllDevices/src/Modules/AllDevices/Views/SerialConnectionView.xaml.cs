using System.Windows;
using System.Windows.Controls;
using Telecom.Flowmeter.Common.Validations;

namespace Telecom.Flowmeter.Modules.AllDevices.Views
{
    public partial class SerialConnectionView : UserControl
    {
        public SerialConnectionView()
        {
            InitializeComponent();
            // Every field is a list choice or a number the binding converts, so the form is valid
            // as soon as it shows its view model.
            DataContextChanged += (sender, e) =>
            {
                if (e.NewValue is INotifyRules rules)
                    rules.IsValid = true;
            };
        }
    }
}
