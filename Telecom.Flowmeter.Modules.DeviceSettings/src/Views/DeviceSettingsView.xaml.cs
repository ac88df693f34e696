using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Views
{
    /// <summary>
    /// Navigation page holding the settings view of the connected meter.
    /// </summary>
    public partial class DeviceSettingsView : UserControl
    {
        public DeviceSettingsView()
        {
            InitializeComponent();
        }
    }
}
