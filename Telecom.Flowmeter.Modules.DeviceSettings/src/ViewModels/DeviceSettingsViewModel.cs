/*
 * Page view model for the device settings module; Dispose empties the module's region of all views
 * before the base class disposes.
 */
using Prism.Regions;
using Telecom.Flowmeter.Common.ViewModels;
using Unity;

namespace Telecom.Flowmeter.Modules.DeviceSettings.ViewModels
{
    public class DeviceSettingsViewModel : UnloadableViewModel
    {
        public DeviceSettingsViewModel(IUnityContainer container) : base(container)
        {

        }

        public override void Dispose()
        {
            RegionManager.Regions[DeviceSettingsModule.RegionName].RemoveAll();
            base.Dispose();
        }
    }
}
