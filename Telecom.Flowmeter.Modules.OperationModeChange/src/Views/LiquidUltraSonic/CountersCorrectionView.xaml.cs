/*
 * Code-behind of the LiquidUltraSonic counters correction view; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OperationModeChange.Views.LiquidUltraSonic
{
    public partial class CountersCorrectionView : UserControl
    {
        public CountersCorrectionView()
        {
            InitializeComponent();
        }
    }
}
