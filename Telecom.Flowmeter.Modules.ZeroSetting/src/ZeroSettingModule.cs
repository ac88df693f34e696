/*
 * Registers the zero-setting screens with the Prism container: the force-write dialog under the
 * name the calibration view model opens, and the main view for region navigation. Nothing else is
 * done when the module initializes.
 */
using Prism.Ioc;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.ZeroSetting.ViewModels;
using Telecom.Flowmeter.Modules.ZeroSetting.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.ZeroSetting
{
    public class ZeroSettingModule : CommonModule
    {
        public ZeroSettingModule(IUnityContainer container) : base(container)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {

        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // The name given here must equal the string passed to ShowDialog in
            // ZeroSettingViewModel.
            containerRegistry.RegisterDialog<ForceWriteView, ForceWriteViewModel>("ForceWriteView");
            containerRegistry.RegisterForNavigation<ZeroSettingView>();
        }
    }
}
