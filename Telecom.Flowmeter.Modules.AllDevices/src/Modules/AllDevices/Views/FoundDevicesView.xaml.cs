/*
 * Code-behind that only builds the found devices view from its markup.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.AllDevices.Views
{
    public partial class FoundDevicesView : UserControl
    {
        public FoundDevicesView()
        {
            InitializeComponent();
        }
    }
}
