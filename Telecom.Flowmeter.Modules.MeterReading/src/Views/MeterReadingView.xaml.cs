/*
 * Code-behind for the meter reading screen; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.MeterReading.Views
{
    public partial class MeterReadingView : UserControl
    {
        public MeterReadingView()
        {
            InitializeComponent();
        }
    }
}
