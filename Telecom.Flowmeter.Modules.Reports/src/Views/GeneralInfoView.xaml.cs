using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Reports.Views
{
    /// <summary>
    /// General information of the device: one read-only table per section; the save button writes the panel to PDF.
    /// </summary>
    public partial class GeneralInfoView : UserControl
    {
        public GeneralInfoView()
        {
            InitializeComponent();
        }
    }
}
