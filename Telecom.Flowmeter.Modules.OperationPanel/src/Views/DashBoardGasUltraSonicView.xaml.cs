/*
 * Code-behind of the GasUltraSonic dashboard view; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OperationPanel.Views
{
    public partial class DashBoardGasUltraSonicView : UserControl
    {
        public DashBoardGasUltraSonicView()
        {
            InitializeComponent();
        }
    }
}
