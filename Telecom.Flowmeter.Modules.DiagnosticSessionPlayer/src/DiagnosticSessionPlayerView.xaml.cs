using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DiagnosticSessionPlayer.Views
{
    public partial class DiagnosticSessionPlayerView : UserControl
    {
        public DiagnosticSessionPlayerView()
        {
            InitializeComponent();
        }
    }
}
