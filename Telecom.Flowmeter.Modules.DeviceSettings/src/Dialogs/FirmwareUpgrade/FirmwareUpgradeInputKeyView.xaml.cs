using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.FirmwareUpgrade
{
    /// <summary>
    /// Dialog that asks for the firmware server access key.
    /// </summary>
    public partial class FirmwareUpgradeInputKeyView : UserControl
    {
        public FirmwareUpgradeInputKeyView()
        {
            InitializeComponent();
        }
    }
}
