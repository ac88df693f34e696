/*
 * Plugs the mnemo-scheme module into the application: its only registration is SchemeView for
 * region navigation, and it does no work when the module is initialized.
 */
using System.Windows.Controls;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.MnemoScheme.Views;
using Unity;
using Prism.Ioc;

namespace Telecom.Flowmeter.Modules.MnemoScheme
{
    public class MnemoSchemeModule : CommonModule
    {
        public MnemoSchemeModule(IUnityContainer container) : base(container) { }

        protected override void InitializeModule(IContainerProvider containerProvider) { }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<SchemeView>();
        }
    }
}
