/*
 * Prism module that registers the two event log views for navigation when its types are
 * registered. Its initialization step does nothing, and the constructor only hands the Unity
 * container to the shared base module.
 */
using Prism.Ioc;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.EventLog.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.EventLog
{
    public class EventLogModule : CommonModule
    {
        public EventLogModule(IUnityContainer container) : base(container)
        { }

        protected override void InitializeModule(IContainerProvider containerProvider)
        { }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<EventLogView>();
            containerRegistry.RegisterForNavigation<EventLogV1View>();
        }
    }
}
