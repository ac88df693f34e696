using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.FirmwareUpgrade
{
    /// <summary>
    /// Firmware upgrade tab; its view model comes by the naming convention.
    /// </summary>
    public partial class FirmwareUpgradeView : TabItem
    {
        public FirmwareUpgradeView()
        {
            InitializeComponent();
        }
    }
}
