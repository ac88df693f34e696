/*
 * Code-behind of the path diagnostics view; the constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Views
{
    public partial class PathDiagnosticsView : UserControl
    {
        public PathDiagnosticsView()
        {
            InitializeComponent();
        }
    }
}
