/*
 * Code-behind of the master change mode view; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OperationModeChange.Views
{
    public partial class MasterChangeModeView : UserControl
    {
        public MasterChangeModeView()
        {
            InitializeComponent();
        }
    }
}
