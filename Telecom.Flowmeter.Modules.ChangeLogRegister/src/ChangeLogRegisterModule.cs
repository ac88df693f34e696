/*
 * Registers the change-log register view with Prism so it can be reached by region navigation. The
 * module needs no startup work of its own.
 */
using JetBrains.Annotations;

using Prism.Ioc;

using Telecom.Flowmeter.Common.Modules;

using Unity;

namespace Telecom.Flowmeter.Modules.ChangeLogRegister
{
    public class ChangeLogRegisterModule : CommonModule
    {
        #region Constructor

        public ChangeLogRegisterModule([NotNull] IUnityContainer container) : base(container) { }

        #endregion

        /// <summary>
        /// Left empty because the module only registers a view, and Prism creates that view when it
        /// is navigated to.
        /// </summary>
        protected override void InitializeModule([NotNull] IContainerProvider containerProvider) { }

        protected override void RegisterTypesModule([NotNull] IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<Views.ChangeLogRegisterView>();
        }
    }
}
