/*
 * WPF code-behind for a tab page; its constructor only builds the content declared in XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeometricExpansion
{
    /// <summary>
    /// Логика взаимодействия для GeometricExpansionView.xaml
    /// </summary>
    public partial class GeometricExpansionView : TabItem
    {
        public GeometricExpansionView()
        {
            InitializeComponent();
        }
    }
}
