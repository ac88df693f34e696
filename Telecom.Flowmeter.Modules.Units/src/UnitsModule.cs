using Prism.Ioc;
using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.Units.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.Units
{
    /// <summary>
    /// Adds the units button to the operation panel's navigation region; it opens the units page in
    /// the middle region.
    /// </summary>
    public class UnitsModule : CommonModule
    {
        public UnitsModule(IUnityContainer container) : base(container)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            RegionManager.RegisterViewWithRegion(RegionNames.OperationPanelNavigateRegion, typeof(UnitsPanelView));
            containerRegistry.RegisterForNavigation<UnitsView>();
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }
    }
}
