/*
 * Code-behind only loads the XAML of the connection part of the status bar.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.StatusBar.Views
{
    public partial class ConnectionStatusView : UserControl
    {
        public ConnectionStatusView()
        {
            InitializeComponent();
        }
    }
}
