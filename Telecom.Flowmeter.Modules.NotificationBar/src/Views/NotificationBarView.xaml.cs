/*
 * Code-behind of the notification bar view; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.NotificationBar.Views
{
    public partial class NotificationBarView : UserControl
    {
        public NotificationBarView()
        {
            InitializeComponent();
        }
    }
}
