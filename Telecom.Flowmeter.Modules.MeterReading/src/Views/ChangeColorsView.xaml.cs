/*
 * Code-behind for the colour-change view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views
{
    public partial class ChangeColorsView : UserControl
    {
        public ChangeColorsView()
        {
            InitializeComponent();
        }
    }
}
