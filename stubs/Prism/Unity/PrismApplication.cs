// Stand-in for Prism (not served): Prism.Unity.PrismApplication, the WPF application that builds the Unity container, the shell and the modules.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CommonServiceLocator;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using Prism.Unity.Ioc;
using Unity;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        private UnityContainerExtension _containerExtension;
        private IModuleCatalog _moduleCatalog;

        public IContainerProvider Container => _containerExtension;

        /// <summary>
        /// The start sequence: container and module catalog, the framework's services, the
        /// application's RegisterTypes, the service locator and view model locator, the module
        /// catalog, the region adapters and behaviors, then the shell (its view model wired by
        /// convention unless its XAML says otherwise, then InitializeShell), then every module's
        /// RegisterTypes and OnInitialized, and last the shell is shown.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            _containerExtension = new UnityContainerExtension(new UnityContainer());
            _moduleCatalog = new ModuleCatalog();
            RegisterRequiredTypes(_containerExtension);
            RegisterTypes(_containerExtension);

            ConfigureServiceLocator();
            ViewModelLocationProvider.SetDefaultViewModelFactory(type => _containerExtension.Resolve(type));
            ConfigureModuleCatalog(_moduleCatalog);
            ConfigureRegionAdapterMappings(Container.Resolve<RegionAdapterMappings>());
            ConfigureDefaultRegionBehaviors(Container.Resolve<IRegionBehaviorFactory>());

            var shell = CreateShell();
            if (shell != null)
            {
                if (ViewModelLocator.GetAutoWireViewModel(shell) == null)
                    ViewModelLocationProvider.AutoWireViewModelChanged(shell, ViewModelLocator.Bind);
                InitializeShell(shell);
            }

            new ModuleManager(_moduleCatalog, _containerExtension).Run();

            MainWindow?.Show();
        }

        private void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<IContainerExtension>(_containerExtension);
            containerRegistry.RegisterInstance<IContainerProvider>(_containerExtension);
            containerRegistry.RegisterInstance<IContainerRegistry>(_containerExtension);
            containerRegistry.RegisterInstance(_moduleCatalog);
            containerRegistry.RegisterInstance<IEventAggregator>(new EventAggregator());
            containerRegistry.RegisterSingleton<IRegionManager, RegionManager>();
            containerRegistry.RegisterSingleton<IRegionBehaviorFactory, RegionBehaviorFactory>();
            containerRegistry.RegisterSingleton<RegionAdapterMappings, RegionAdapterMappings>();
            containerRegistry.RegisterSingleton<IDialogService, DialogService>();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        /// <summary>Makes CommonServiceLocator's ServiceLocator.Current resolve from the container.</summary>
        protected virtual void ConfigureServiceLocator()
        {
            var locator = new UnityServiceLocatorAdapter(_containerExtension.Instance);
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }

        /// <summary>Maps the framework's adapters: Selector, ItemsControl and ContentControl.</summary>
        protected virtual void ConfigureRegionAdapterMappings(RegionAdapterMappings regionAdapterMappings)
        {
            regionAdapterMappings.RegisterMapping(typeof(Selector), Container.Resolve<SelectorRegionAdapter>());
            regionAdapterMappings.RegisterMapping(typeof(ItemsControl), Container.Resolve<ItemsControlRegionAdapter>());
            regionAdapterMappings.RegisterMapping(typeof(ContentControl), Container.Resolve<ContentControlRegionAdapter>());
        }

        /// <summary>The framework adds no behaviors of its own; the application adds its own here.</summary>
        protected virtual void ConfigureDefaultRegionBehaviors(IRegionBehaviorFactory regionBehaviors)
        {
        }

        protected abstract Window CreateShell();

        protected virtual void InitializeShell(Window shell)
        {
            MainWindow = shell;
        }
    }
}
