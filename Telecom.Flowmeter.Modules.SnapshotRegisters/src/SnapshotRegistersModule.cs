using Prism.Ioc;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Service;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters
{
    /// <summary>
    /// Prism module for the register snapshot screen: the view the menu navigates to
    /// ("SnapshotRegistersView") and the file storage of snapshots.
    /// </summary>
    public class SnapshotRegistersModule : CommonModule
    {
        public SnapshotRegistersModule(IUnityContainer container) : base(container)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // SnapshotJsonService takes the ILogger that App registers.
            containerRegistry.Register(typeof(ISnapshotStorageService), typeof(SnapshotJsonService));
            containerRegistry.RegisterForNavigation<SnapshotRegistersView>();
        }
    }
}
