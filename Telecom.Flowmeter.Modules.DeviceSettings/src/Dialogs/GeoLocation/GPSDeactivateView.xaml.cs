using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeoLocation
{
    /// <summary>
    /// Dialog that takes the password to deactivate GPS.
    /// </summary>
    public partial class GPSDeactivateView : UserControl
    {
        public GPSDeactivateView()
        {
            InitializeComponent();
        }
    }
}
