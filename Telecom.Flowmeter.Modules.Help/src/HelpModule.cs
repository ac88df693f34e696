using Prism.Ioc;
using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.Help.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.Help
{
    /// <summary>
    /// Adds the help button to the shell's operation panel navigation region, next to the settings
    /// button.
    /// </summary>
    public class HelpModule : CommonModule
    {
        public HelpModule(IUnityContainer container) : base(container)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            RegionManager.RegisterViewWithRegion(RegionNames.OperationPanelNavigateRegion, typeof(HelpView));
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }
    }
}
