using Prism.Ioc;
using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.NotificationBar.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.NotificationBar
{
    /// <summary>
    /// Puts the notification bar, the list of messages shown so far, into the shell's right-hand
    /// region.
    /// </summary>
    public class NotificationBarModule : CommonModule
    {
        public NotificationBarModule(IUnityContainer container) : base(container)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            RegionManager.RegisterViewWithRegion(RegionNames.MainContentRightRegion, typeof(NotificationBarView));
        }
    }
}
