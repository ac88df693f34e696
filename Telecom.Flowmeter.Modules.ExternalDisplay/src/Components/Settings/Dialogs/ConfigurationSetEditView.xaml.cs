/*
 * Code-behind that only builds the dialog's control from its XAML markup.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Dialogs
{
    public partial class ConfigurationSetEditView : UserControl
    {
        public ConfigurationSetEditView()
        {
            InitializeComponent();
        }
    }
}
