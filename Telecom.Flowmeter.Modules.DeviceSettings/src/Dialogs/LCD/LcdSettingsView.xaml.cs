/*
 * Code-behind for a tab item that only loads its XAML-defined content.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    using System.Windows.Controls;

    public partial class LcdSettingsView : TabItem
    {
        public LcdSettingsView()
        {
            InitializeComponent();
        }
    }
}
