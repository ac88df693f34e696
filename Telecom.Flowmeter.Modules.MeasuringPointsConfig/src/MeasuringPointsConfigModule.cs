/*
 * Prism module that registers MeasuringPointsConfigView for region navigation under the key
 * "MeasuringPointsConfigView" and does no extra work when the module initializes.
 */
using Prism.Ioc;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.MeasuringPointsConfig.Views;
using Unity;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Modules.MeasuringPointsConfig
{
    public class MeasuringPointsConfigModule : CommonModule
    {
        public MeasuringPointsConfigModule(IUnityContainer container) : base(container)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // Navigation requests must use exactly this key string to reach the view.
            containerRegistry.RegisterForNavigation<MeasuringPointsConfigView>("MeasuringPointsConfigView");
        }
    }
}
