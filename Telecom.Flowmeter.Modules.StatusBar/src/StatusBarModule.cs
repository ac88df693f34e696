using Prism.Ioc;
using Prism.Mvvm;
using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.StatusBar.ViewModels;
using Telecom.Flowmeter.Modules.StatusBar.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.StatusBar
{
    /// <summary>
    /// Fills the shell's status bar: the connection on the left, the device time in the centre and
    /// the signed-in user on the right, all three views over one view model.
    /// </summary>
    public class StatusBarModule : CommonModule
    {
        public StatusBarModule(IUnityContainer container) : base(container)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<StatusBarViewModel, StatusBarViewModel>();
            ViewModelLocationProvider.Register<ConnectionStatusView, StatusBarViewModel>();
            ViewModelLocationProvider.Register<DeviceTimeView, StatusBarViewModel>();
            ViewModelLocationProvider.Register<UserStatusView, StatusBarViewModel>();
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            RegionManager.RegisterViewWithRegion(RegionNames.StatusBarLeftRegion, typeof(ConnectionStatusView));
            RegionManager.RegisterViewWithRegion(RegionNames.StatusBarCenterRegion, typeof(DeviceTimeView));
            RegionManager.RegisterViewWithRegion(RegionNames.StatusBarRightRegion, typeof(UserStatusView));
        }
    }
}
