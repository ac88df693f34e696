using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.EventLog.Views
{
    /// <summary>
    /// Event log screen of the register-read log: read from the device, the stored entries, save
    /// to Excel.
    /// </summary>
    public partial class EventLogView : UserControl
    {
        public EventLogView()
        {
            InitializeComponent();
        }
    }
}
