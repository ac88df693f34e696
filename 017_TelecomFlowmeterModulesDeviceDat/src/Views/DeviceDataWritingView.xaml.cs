namespace Telecom.Flowmeter.Modules.DeviceDataWriting.Views
{
    using System.Windows.Controls;

    using Unity;

    /// <summary>
    /// Interaction logic for DeviceDataWritingView.xaml
    /// </summary>
    public partial class DeviceDataWritingView : UserControl
    {
        public DeviceDataWritingView()
        {
            // InitializeComponent creates the controls declared in XAML, so code touching them
            // must come after this call.
            this.InitializeComponent();
        }
    }
}
