/*
 * Code-behind of the LiquidCoriolis dashboard view; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OperationPanel.Views
{
    public partial class DashBoardLiquidCoriolisView : UserControl
    {
        public DashBoardLiquidCoriolisView()
        {
            InitializeComponent();
        }
    }
}
