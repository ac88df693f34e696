/*
 * Code-behind of the LiquidUltraSonic dashboard view; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OperationPanel.Views
{
    public partial class DashBoardLiquidUltraSonicView : UserControl
    {
        public DashBoardLiquidUltraSonicView()
        {
            InitializeComponent();
        }
    }
}
