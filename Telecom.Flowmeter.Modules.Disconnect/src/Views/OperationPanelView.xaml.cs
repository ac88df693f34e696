/*
 * Code-behind that only builds the control from its XAML markup.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Disconnect.Views
{
    public partial class OperationPanelView : UserControl
    {
        public OperationPanelView()
        {
            InitializeComponent();
        }
    }
}
