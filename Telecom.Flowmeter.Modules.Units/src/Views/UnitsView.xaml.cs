/*
 * Code-behind only loads the XAML of the units page.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Units.Views
{
    public partial class UnitsView : UserControl
    {
        public UnitsView()
        {
            InitializeComponent();
        }
    }
}
