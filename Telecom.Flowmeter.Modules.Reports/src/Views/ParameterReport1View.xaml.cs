using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Reports.Views
{
    /// <summary>
    /// Parameter report, part 1: logs, display, adjustment, archives and calibration tables.
    /// </summary>
    public partial class ParameterReport1View : UserControl
    {
        public ParameterReport1View()
        {
            InitializeComponent();
        }
    }
}
