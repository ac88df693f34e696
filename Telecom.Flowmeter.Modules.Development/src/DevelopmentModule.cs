/*
 * Registers this module's views with the Prism container: two dialog views, each paired with its
 * view model, and two views for region navigation. Module initialization adds nothing further.
 */
namespace Telecom.Flowmeter.Modules.Development
{
    using Prism.Ioc;
    using Telecom.Flowmeter.Common.Modules;
    using Telecom.Flowmeter.Modules.Development.Views;
    using Unity;

    public class DevelopmentModule : CommonModule
    {
        public DevelopmentModule(IUnityContainer container)
        : base(container)
        { }
        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // The string keys are the names used to open these dialogs, so renaming one breaks
            // every call that opens it by that name.
            containerRegistry.RegisterDialog<ChangePasswordView, ViewModels.ChangePasswordViewModel>("ChangePasswordView");
            containerRegistry.RegisterDialog<LoadDefaultValuesView, ViewModels.LoadDefaultValuesViewModel>("LoadDefaultValuesView");
            containerRegistry.RegisterForNavigation<DevelopmentView>();
            containerRegistry.RegisterForNavigation<LoadFirmWareView>("LoadFirmWareView");
        }
    }
}
