/*
 * Code-behind of the analog page registered for navigation; InitializeComponent loads its XAML
 * layout.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Analog.Views
{
    public partial class AnalogView : UserControl
    {
        public AnalogView()
        {
            InitializeComponent();
        }
    }
}
