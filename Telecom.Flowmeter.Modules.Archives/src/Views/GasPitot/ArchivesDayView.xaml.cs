using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Archives.Views.GasPitot
{
    /// <summary>
    /// One archive of this meter family: read, export and the records read.
    /// </summary>
    public partial class ArchivesDayView : UserControl
    {
        public ArchivesDayView()
        {
            InitializeComponent();
        }
    }
}
