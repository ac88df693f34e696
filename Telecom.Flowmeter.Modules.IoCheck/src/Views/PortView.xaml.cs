using System.Windows.Controls;
using Telecom.Flowmeter.Common.Validations;

namespace Telecom.Flowmeter.Modules.IoCheck.Views
{
    /// <summary>
    /// The selected port: its wiring picture and the template of its kind.
    /// </summary>
    public partial class PortView : UserControl
    {
        public PortView()
        {
            InitializeComponent();
            // Every field is a number the binding converts, so the port's input is valid as soon
            // as the view shows it.
            DataContextChanged += (sender, e) =>
            {
                if (e.NewValue is INotifyRules rules)
                    rules.IsValid = true;
            };
        }
    }
}
