using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Archives.Views.GasUltraSonic
{
    /// <summary>
    /// One archive of this meter family: read, export and the records read.
    /// </summary>
    public partial class ArchivesMinuteView : UserControl
    {
        public ArchivesMinuteView()
        {
            InitializeComponent();
        }
    }
}
