using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;

namespace Telecom.Flowmeter.Common.Modules
{
    /// <summary>
    /// Base of the program's Prism modules: keeps the Unity container and the region manager for
    /// the subclasses, which register their types in RegisterTypesModule and set up their views in
    /// InitializeModule.
    /// </summary>
    public abstract class CommonModule : IModule
    {
        protected CommonModule(IUnityContainer container)
        {
            Container = container;
            RegionManager = container.Resolve<IRegionManager>();
        }

        protected IUnityContainer Container { get; }

        protected IRegionManager RegionManager { get; }

        public void RegisterTypes(IContainerRegistry containerRegistry) => RegisterTypesModule(containerRegistry);

        public void OnInitialized(IContainerProvider containerProvider) => InitializeModule(containerProvider);

        protected abstract void RegisterTypesModule(IContainerRegistry containerRegistry);

        protected abstract void InitializeModule(IContainerProvider containerProvider);
    }
}
