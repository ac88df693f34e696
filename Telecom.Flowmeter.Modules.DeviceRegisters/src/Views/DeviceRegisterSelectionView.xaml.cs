/*
 * Code-behind for the register selection view; InitializeComponent loads its XAML markup.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.Views
{
    public partial class DeviceRegisterSelectionView : UserControl
    {
        public DeviceRegisterSelectionView()
        {
            InitializeComponent();
        }
    }
}
