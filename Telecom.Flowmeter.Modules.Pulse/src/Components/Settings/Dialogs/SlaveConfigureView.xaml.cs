/*
 * Code-behind of the slave configuration dialog; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Pulse.Components.Settings.Dialogs
{
    public partial class SlaveConfigureView : UserControl
    {
        public SlaveConfigureView()
        {
            InitializeComponent();
        }
    }
}
