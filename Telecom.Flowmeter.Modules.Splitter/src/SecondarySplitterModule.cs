/*
 * Prism module that registers the port selection dialog and the SplitterView navigation target in
 * the container. Module initialization adds nothing beyond that.
 */
using Telecom.Flowmeter.Common.Modules;
using Unity;
using Prism.Ioc;
using Prism.Modularity;
using Telecom.Flowmeter.Modules.Splitter.Components.Settings;
using Telecom.Flowmeter.Modules.Splitter.Components.Settings.Dialogs;
using Telecom.Flowmeter.Modules.Splitter.Views;

namespace Telecom.Flowmeter.Modules.Splitter
{
    public class SecondarySplitterModule : CommonModule
    {
        #region Constructors

        public SecondarySplitterModule(IUnityContainer container) : base(container)
        { 
        }

        #endregion

        #region Methods

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
          
          // The dialog is registered under the name "PortSelectionView", so dialog requests must
          // use that exact string to get this view paired with its view model.
          containerRegistry.RegisterDialog<PortSelectionView, PortSelectionViewModel>("PortSelectionView");

            containerRegistry.RegisterForNavigation<SplitterView>();
        }

        #endregion

    }
}
