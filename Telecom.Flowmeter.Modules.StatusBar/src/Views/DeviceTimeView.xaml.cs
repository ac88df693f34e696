/*
 * Code-behind only loads the XAML of the device time part of the status bar.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.StatusBar.Views
{
    public partial class DeviceTimeView : UserControl
    {
        public DeviceTimeView()
        {
            InitializeComponent();
        }
    }
}
