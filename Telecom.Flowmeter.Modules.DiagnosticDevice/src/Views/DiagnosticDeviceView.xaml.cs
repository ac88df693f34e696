/*
 * Code-behind for the device diagnostics page; it only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DiagnosticDevice.Views
{
    public partial class DiagnosticDeviceView : UserControl
    {
        public DiagnosticDeviceView()
        {
            InitializeComponent();
        }
    }
}
