/*
 * Holds the air-calibration view's state. On disposal it runs the base cleanup and then removes
 * every view from the module's region, including those created by the module's factory.
 */
#region using

using Telecom.Flowmeter.Common.ViewModels;
using Unity;
using Telecom.Flowmeter.Modules.AirCalibration.Properties;

#endregion

namespace Telecom.Flowmeter.Modules.AirCalibration.ViewModels
{
    public class AirCalibrationViewModel : UnloadableViewModel
    {
        public AirCalibrationViewModel(IUnityContainer container) : base(container)
        {

        }

        public override void Dispose()
        {
            base.Dispose();
            RegionManager.Regions[AirCalibrationModule.RegionName].RemoveAll();
        }
    }
}
