/*
 * Code-behind only loads the XAML of the units navigation button.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Units.Views
{
    public partial class UnitsPanelView : UserControl
    {
        public UnitsPanelView()
        {
            InitializeComponent();
        }
    }
}
