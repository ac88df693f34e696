using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Interfaces
{
    /// <summary>
    /// Логика взаимодействия для PanelInterfaceView.xaml
    /// </summary>
    public partial class PanelInterfaceView : TabItem
    {
        /// <summary>
        /// The interface panel tab; its view model comes from the view model locator.
        /// </summary>
        public PanelInterfaceView()
        {
            InitializeComponent();
        }
    }
}
