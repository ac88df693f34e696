/*
 * Code-behind of the density converter dashboard view; it only loads the XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OperationPanel.Views
{
    public partial class DashBoardDensityConverterView : UserControl
    {
        public DashBoardDensityConverterView()
        {
            InitializeComponent();
        }
    }
}
