using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Archives.Views.LiquidCoriolis
{
    /// <summary>
    /// One archive of this meter family: read, export and the records read.
    /// </summary>
    public partial class ArchivesTwoHourView : UserControl
    {
        public ArchivesTwoHourView()
        {
            InitializeComponent();
        }
    }
}
