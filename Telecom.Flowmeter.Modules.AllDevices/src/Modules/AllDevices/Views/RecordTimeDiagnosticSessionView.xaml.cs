/*
 * Code-behind that only loads the markup of the dialog asking for the session name and duration.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.AllDevices.Views
{
    public partial class RecordTimeDiagnosticSessionView : UserControl
    {
        public RecordTimeDiagnosticSessionView()
        {
            InitializeComponent();
        }
    }
}
