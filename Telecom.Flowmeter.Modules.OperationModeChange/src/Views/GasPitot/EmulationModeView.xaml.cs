/*
 * Code-behind of the GasPitot emulation mode view, doing nothing beyond loading its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OperationModeChange.Views.GasPitot
{
    public partial class EmulationModeView : UserControl
    {
        public EmulationModeView()
        {
            InitializeComponent();
        }
    }
}
