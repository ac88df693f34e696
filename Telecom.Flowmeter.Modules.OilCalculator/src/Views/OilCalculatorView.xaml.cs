using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OilCalculator.Views
{
    /// <summary>
    /// Oil calculator screen: choice of the calculator and the chosen calculator's registers.
    /// </summary>
    public partial class OilCalculatorView : UserControl
    {
        public OilCalculatorView()
        {
            InitializeComponent();
        }
    }
}
