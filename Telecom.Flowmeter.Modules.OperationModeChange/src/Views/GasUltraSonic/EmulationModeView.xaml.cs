/*
 * Code-behind of the GasUltraSonic emulation mode view, doing nothing beyond loading its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OperationModeChange.Views.GasUltraSonic
{
    public partial class EmulationModeView : UserControl
    {
        public EmulationModeView()
        {
            InitializeComponent();
        }
    }
}
