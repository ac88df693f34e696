/*
 * Code-behind for a tab page declared in XAML; its constructor only calls InitializeComponent to
 * load that markup.
 */
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.SurfaceSensors
{
    /// <summary>
    /// Interaction logic for SurfaceSensorsView.xaml
    /// </summary>
    public partial class SurfaceSensorsView : TabItem
    {
        #region Methods

        public SurfaceSensorsView()
        {
            InitializeComponent();
        }
        #endregion Methods
    }
}
