/*
 * Code-behind for the device registers view; InitializeComponent loads its XAML markup.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.Views
{
    public partial class DeviceRegistersView : UserControl
    {
        public DeviceRegistersView()
        {
            InitializeComponent();
        }
    }
}
