/*
 * Settings page for the liquid ultrasonic device; it adds nothing to the base class except passing
 * the module title.
 */
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Unity;

namespace Telecom.Flowmeter.Modules.DeviceSettings.ViewModels
{
    internal class LiquidUltraSonicDeviceSettingsViewModel : UnloadableViewModel
    {
        public LiquidUltraSonicDeviceSettingsViewModel(IUnityContainer container) : base(container, Resources.TitleModule)
        {
        }
    }
}
