/*
 * WPF user control code-behind; the constructor only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Settings.Views
{
    public partial class OperationPanelView : UserControl
    {
        public OperationPanelView()
        {
            InitializeComponent();
        }
    }
}
