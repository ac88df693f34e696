/*
 * Code-behind of the UART configuration dialog; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Pulse.Components.Settings.Dialogs
{
    public partial class UartConfigureView : UserControl
    {
        public UartConfigureView()
        {
            InitializeComponent();
        }
    }
}
