using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Interfaces
{
    /// <summary>
    /// Логика взаимодействия для PanelInterfaceView.xaml
    /// </summary>
    public partial class PanelInterfaceView : TabItem
    {
        /// <summary>
        /// An empty tab that holds only its XAML content.
        /// </summary>
        public PanelInterfaceView()
        {
            InitializeComponent();
        }
    }
}
