/*
 * Code-behind for the archive settings tab; the constructor only loads the layout defined in XAML,
 * with no other logic.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Archive
{
    /// <summary>
    /// Логика взаимодействия для ArchiveSettingsView.xaml
    /// </summary>
    public partial class ArchiveSettingsView : TabItem
    {
        public ArchiveSettingsView()
        {
            InitializeComponent();
        }
    }
}
