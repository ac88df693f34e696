using Prism.Ioc;
using Unity;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.Pulse.Views;

namespace Telecom.Flowmeter.Modules.Pulse
{
    public class SecondaryPulseModule : CommonModule
    {
        public SecondaryPulseModule(IUnityContainer container) : base(container)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // The configuration dialogs are interaction requests of the settings component, which
            // opens them itself; only the page is registered.
            // The view is registered for region navigation under its default key, the type name.
            containerRegistry.RegisterForNavigation<PulseView>();
        }
    }
}
