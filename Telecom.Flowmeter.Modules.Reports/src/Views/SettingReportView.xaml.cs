/*
 * Code-behind for the report settings view, which only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Reports.Views
{
    /// <summary>
    /// Interaction logic for SettingReportView.xaml
    /// </summary>

    public partial class SettingReportView : UserControl
    {
        public SettingReportView()
        {
            InitializeComponent();
        }
    }
}
