/*
 * Code-behind for the group name dialog view; InitializeComponent loads its XAML markup.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.Views
{
    public partial class InputGroupNameView : UserControl
    {
        public InputGroupNameView()
        {
            InitializeComponent();
        }
    }
}
