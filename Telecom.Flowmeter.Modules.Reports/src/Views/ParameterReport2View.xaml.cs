using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Reports.Views
{
    /// <summary>
    /// Parameter report, part 2: diagnostics, HART, outputs and serial interfaces; sections the board lacks are hidden.
    /// </summary>
    public partial class ParameterReport2View : UserControl
    {
        public ParameterReport2View()
        {
            InitializeComponent();
        }
    }
}
