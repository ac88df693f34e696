/*
 * WPF code-behind for a tab page; its constructor only builds the content declared in XAML through
 * InitializeComponent.
 */
using Newtonsoft.Json;
using NLog;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeoLocation
{
    /// <summary>
    /// Логика взаимодействия для GeoLocationView.xaml
    /// </summary>
    public partial class GeoLocationView : TabItem
    {
        public GeoLocationView()
        {
            InitializeComponent();
        }
    }
}
