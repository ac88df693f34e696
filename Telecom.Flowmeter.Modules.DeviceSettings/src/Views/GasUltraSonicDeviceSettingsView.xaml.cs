using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Views
{
    /// <summary>
    /// Settings page of this meter group: the tabs of DeviceSettings.TabRegion.
    /// </summary>
    public partial class GasUltraSonicDeviceSettingsView : UserControl
    {
        public GasUltraSonicDeviceSettingsView()
        {
            InitializeComponent();
        }
    }
}
