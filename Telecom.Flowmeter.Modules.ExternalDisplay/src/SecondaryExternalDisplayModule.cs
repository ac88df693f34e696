/*
 * Registers the external display module's dialogs and main view with the Prism container.
 * Construction and module setup are left to the CommonModule base; this class only supplies the
 * type registrations.
 */
using System.Windows;
using Prism;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Navigation;
using Unity;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Services;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings.Dialogs;
using Telecom.Flowmeter.Modules.ExternalDisplay.Views;

namespace Telecom.Flowmeter.Modules.ExternalDisplay
{
    public class SecondaryExternalDisplayModule : CommonModule
    {
        public SecondaryExternalDisplayModule(IUnityContainer container) : base(container)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }

        /// <summary>
        /// Each dialog is keyed by a string equal to its view's class name, so code that opens one
        /// through the dialog service must pass that exact name.
        /// </summary>
        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterDialog<ConfigurationSetEditView, ConfigurationSetEditViewModel>("ConfigurationSetEditView");
            containerRegistry.RegisterDialog<ConfigurationSetSaveView, ConfigurationSetSaveViewModel>("ConfigurationSetSaveView");
            containerRegistry.RegisterDialog<ScreenEditView, ScreenEditViewModel>("ScreenEditView");
            containerRegistry.RegisterDialog<ConfigurationView, ConfigurationViewModel>("ConfigurationView");
            // Registered under the view type's name for region navigation.
            containerRegistry.RegisterForNavigation<ExternalDisplayView>();
        }
    }
}
