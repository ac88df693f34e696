/*
 * Code-behind only loads the XAML of the signed-in user part of the status bar.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.StatusBar.Views
{
    public partial class UserStatusView : UserControl
    {
        public UserStatusView()
        {
            InitializeComponent();
        }
    }
}
