using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Reports.Views
{
    /// <summary>
    /// Interaction logic for ReportDeviceInfoView.xaml
    /// </summary>
    public partial class ReportDeviceInfoView : UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ReportDeviceInfoView()
        {
            // Builds the parameter list and the data label from the XAML.
            InitializeComponent();
        }
    }
}
