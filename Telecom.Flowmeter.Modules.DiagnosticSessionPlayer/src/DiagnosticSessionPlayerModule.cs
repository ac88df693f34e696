using Prism.Ioc;
using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.DiagnosticSessionPlayer.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.DiagnosticSessionPlayer
{
    /// <summary>
    /// Puts the player of recorded diagnostic sessions into the shell's player region; the player
    /// shows itself while a session is open.
    /// </summary>
    public class DiagnosticSessionPlayerModule : CommonModule
    {
        public DiagnosticSessionPlayerModule(IUnityContainer container) : base(container)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            RegionManager.RegisterViewWithRegion(RegionNames.MainContentPlayerRegion, typeof(DiagnosticSessionPlayerView));
        }
    }
}
