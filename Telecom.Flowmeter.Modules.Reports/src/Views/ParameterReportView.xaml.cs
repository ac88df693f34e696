using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Reports.Views
{
    /// <summary>
    /// Device parameters report: one read-only table per section.
    /// </summary>
    public partial class ParameterReportView : UserControl
    {
        public ParameterReportView()
        {
            InitializeComponent();
        }
    }
}
