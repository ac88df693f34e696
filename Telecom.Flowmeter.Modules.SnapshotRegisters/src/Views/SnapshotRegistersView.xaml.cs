/*
 * Navigation target registered by SnapshotRegistersModule; the constructor builds its
 * XAML-declared content.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Views
{
    public partial class SnapshotRegistersView : UserControl
    {
        public SnapshotRegistersView()
        {
            InitializeComponent();
        }
    }
}
