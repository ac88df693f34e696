using Prism.Ioc;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.IoCheck.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.IoCheck
{
    public class IoCheckModule : CommonModule
    {
        public IoCheckModule(IUnityContainer container) : base(container)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // Registered under the type name, so the menu navigates to "IoCheckView"; its view
            // model is found by the naming convention.
            containerRegistry.RegisterForNavigation<IoCheckView>();
        }
    }
}
