// Stand-in for Prism (not served): Prism.Modularity, the module catalog and the start of its modules.
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    public enum InitializationMode
    {
        /// <summary>The module starts with the application.</summary>
        WhenAvailable
    }

    public class ModuleInfo
    {
        public string ModuleName { get; set; }

        /// <summary>Assembly-qualified name of the module's type.</summary>
        public string ModuleType { get; set; }

        public InitializationMode InitializationMode { get; set; }
    }

    public interface IModuleCatalog
    {
        IEnumerable<ModuleInfo> Modules { get; }

        IModuleCatalog AddModule(ModuleInfo moduleInfo);
    }

    public class ModuleCatalog : IModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules => _modules;

        /// <summary>Adds a module; its name must be unique in the catalog.</summary>
        public IModuleCatalog AddModule(ModuleInfo moduleInfo)
        {
            if (_modules.Exists(m => m.ModuleName == moduleInfo.ModuleName))
                throw new InvalidOperationException($"A module named '{moduleInfo.ModuleName}' is already in the catalog.");
            _modules.Add(moduleInfo);
            return this;
        }
    }

    /// <summary>
    /// Starts the catalog's modules in catalog order: each is built by the container, then its
    /// RegisterTypes and OnInitialized run.
    /// </summary>
    public class ModuleManager
    {
        private readonly IModuleCatalog _catalog;
        private readonly IContainerExtension _container;

        public ModuleManager(IModuleCatalog catalog, IContainerExtension container)
        {
            _catalog = catalog;
            _container = container;
        }

        public void Run()
        {
            foreach (var info in _catalog.Modules)
            {
                if (info.InitializationMode != InitializationMode.WhenAvailable) continue;
                var type = Type.GetType(info.ModuleType, true);
                var module = (IModule)_container.Resolve(type);
                module.RegisterTypes(_container);
                module.OnInitialized(_container);
            }
        }
    }
}
