using System.Windows;
using Notifications.Wpf;
using Notifications.Wpf.Controls;

namespace Telecom.Flowmeter.WpfApp
{
    /// <summary>
    /// Interaction logic for Shell.xaml
    /// </summary>
    public partial class Shell
    {
        /// <summary>
        /// Window built from Shell.xaml; declares the NotificationArea where pop-up notifications
        /// appear.
        /// </summary>
        public Shell()
        {
            // Must run first so NotificationArea exists before anything uses it.
            InitializeComponent();
        }
    }
}
