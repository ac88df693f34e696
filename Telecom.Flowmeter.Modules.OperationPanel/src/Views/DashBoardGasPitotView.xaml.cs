/*
 * Code-behind of the GasPitot dashboard view; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OperationPanel.Views
{
    public partial class DashBoardGasPitotView : UserControl
    {
        public DashBoardGasPitotView()
        {
            InitializeComponent();
        }
    }
}
