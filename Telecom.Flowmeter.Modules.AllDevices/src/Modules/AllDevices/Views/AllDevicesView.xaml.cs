/*
 * Code-behind that only builds the device list view from its markup.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.AllDevices.Views
{
    public partial class AllDevicesView : UserControl
    {
        public AllDevicesView()
        {
            InitializeComponent();
        }
    }
}
