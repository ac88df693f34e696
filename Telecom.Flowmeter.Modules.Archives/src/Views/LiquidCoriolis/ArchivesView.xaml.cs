using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Archives.Views.LiquidCoriolis
{
    /// <summary>
    /// The archive view of this meter family shown in RegionArchive.
    /// </summary>
    public partial class ArchivesView : UserControl
    {
        public ArchivesView()
        {
            InitializeComponent();
        }
    }
}
