/*
 * Code-behind of the operation mode view; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.OperationModeChange.Views
{
    public partial class OperationModeView : UserControl
    {
        public OperationModeView()
        {
            InitializeComponent();
        }
    }
}
