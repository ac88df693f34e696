using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.ZeroSetting.Views
{
    /// <summary>
    /// Force write dialog: the zero value to write although the run's limits were not met.
    /// </summary>
    public partial class ForceWriteView : UserControl
    {
        public ForceWriteView()
        {
            InitializeComponent();
        }
    }
}
