using System.Windows.Controls;
using Prism.Regions;

namespace Telecom.Flowmeter.Modules.Calibration.Views
{
    /// <summary>
    /// Host of the device group's calibration view. Each visit builds a new host, so the calibration
    /// view model (which pauses polling and changes the device mode until disposed) is made anew.
    /// </summary>
    public partial class CalibrationView : UserControl, INavigationAware
    {
        public CalibrationView()
        {
            InitializeComponent();
        }

        public bool IsNavigationTarget(NavigationContext navigationContext) => false;

        public void OnNavigatedTo(NavigationContext navigationContext) { }

        public void OnNavigatedFrom(NavigationContext navigationContext) { }
    }
}
