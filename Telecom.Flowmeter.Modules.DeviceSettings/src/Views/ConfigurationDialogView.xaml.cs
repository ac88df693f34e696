using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Views
{
    /// <summary>
    /// Dialog that shows one settings view model with read, write and close.
    /// </summary>
    public partial class ConfigurationDialogView : UserControl
    {
        public ConfigurationDialogView()
        {
            InitializeComponent();
        }
    }
}
