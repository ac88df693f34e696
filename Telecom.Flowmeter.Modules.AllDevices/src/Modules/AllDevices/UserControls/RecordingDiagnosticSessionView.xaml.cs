/*
 * Code-behind that only loads the markup for the diagnostic session panel of the device list.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.AllDevices.UserControls
{
    public partial class RecordingDiagnosticSessionView : UserControl
    {
        public RecordingDiagnosticSessionView()
        {
            InitializeComponent();
        }
    }
}
