using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.ZeroSetting.Views
{
    /// <summary>
    /// Zero setting screen: calibration time, the flow run, its results and the zero write.
    /// </summary>
    public partial class ZeroSettingView : UserControl
    {
        public ZeroSettingView()
        {
            InitializeComponent();
        }
    }
}
