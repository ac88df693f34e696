using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.ChangeLogRegister.Views
{
    /// <summary>
    /// Register change log screen: read the log from the device, the entries read, save to PDF.
    /// </summary>
    public partial class ChangeLogRegisterView : UserControl
    {
        public ChangeLogRegisterView()
        {
            InitializeComponent();
        }
    }
}
