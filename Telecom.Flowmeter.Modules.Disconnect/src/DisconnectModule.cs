/*
 * Adds the disconnect feature to the application by attaching its operation panel view to a named
 * region; the module's own initialization does nothing.
 */
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.Disconnect.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.Disconnect
{
    public class DisconnectModule : CommonModule
    {
        public DisconnectModule(IUnityContainer container) : base(container)
        {
        }
        protected override void InitializeModule(Prism.Ioc.IContainerProvider containerProvider)
        {
        }

        protected override void RegisterTypesModule(Prism.Ioc.IContainerRegistry containerRegistry)
        {
            // The view appears only where a region with this exact name exists.
            RegionManager.RegisterViewWithRegion("OperationPanelNavigateRegion", typeof(OperationPanelView));
        }
    }
}
