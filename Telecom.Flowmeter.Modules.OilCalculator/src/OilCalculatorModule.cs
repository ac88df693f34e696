/*
 * Registers the module's two views, OilCalculatorView and ReducedDensityView, for Prism
 * navigation. The Unity container goes to the CommonModule base, and initialization adds nothing
 * once the module loads.
 */
using Prism.Ioc;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.OilCalculator.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.OilCalculator
{
    public class OilCalculatorModule : CommonModule
    {
        public OilCalculatorModule(IUnityContainer container) : base(container)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<OilCalculatorView>();
            containerRegistry.RegisterForNavigation<ReducedDensityView>();
        }
    }
}
