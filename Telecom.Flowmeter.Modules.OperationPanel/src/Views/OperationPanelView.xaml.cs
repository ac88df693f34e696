/*
 * Code-behind of the operation panel view; it only loads the XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OperationPanel.Views
{
    public partial class OperationPanelView : UserControl
    {
        public OperationPanelView()
        {
            InitializeComponent();
        }
    }
}
