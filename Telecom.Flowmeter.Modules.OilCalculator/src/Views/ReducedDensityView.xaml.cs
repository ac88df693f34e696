using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OilCalculator.Views
{
    /// <summary>
    /// Reduced density screen: the product whose reduced density the device calculates.
    /// </summary>
    public partial class ReducedDensityView : UserControl
    {
        public ReducedDensityView()
        {
            InitializeComponent();
        }
    }
}
