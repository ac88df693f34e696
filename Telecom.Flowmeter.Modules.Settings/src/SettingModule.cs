/*
 * Sets up the settings module in Prism: the operation panel view is placed into the navigation
 * region, and the settings view is registered so it can be navigated to by name.
 */
using Prism.Ioc;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.Settings.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.Settings
{
    public class SettingModule : CommonModule
    {
        public SettingModule(IUnityContainer container) : base(container)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            RegionManager.RegisterViewWithRegion("OperationPanelNavigateRegion", typeof(OperationPanelView));
            containerRegistry.RegisterForNavigation<SettingsView>();
        }
    }
}
