using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DateTime;

/// <summary>
/// Логика взаимодействия для DatetimeSettingsView.xaml 
/// </summary>
public partial class DatetimeSettingsView : TabItem
{
    /// <summary>
    /// Builds the tab's controls from its XAML, which holds the GpsControl check box.
    /// </summary>
    public DatetimeSettingsView() => InitializeComponent();
}
