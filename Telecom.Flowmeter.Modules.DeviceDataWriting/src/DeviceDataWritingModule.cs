/*
 * Plugs the device data writing screens into a Prism application by registering three dialogs
 * under string keys and one view for region navigation; module initialization adds nothing.
 */
using Prism.Ioc;
using Unity;
using Prism.Modularity;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.DeviceDataWriting.ViewModels;
using Telecom.Flowmeter.Modules.DeviceDataWriting.Views;
using Telecom.Flowmeter.Modules.DeviceRegisters.Views;
using Telecom.Flowmeter.Modules.DeviceRegisters.ViewModels;

namespace Telecom.Flowmeter.Modules.DeviceDataWriting
{
    public class DeviceDataWritingModule : CommonModule
    {
        public DeviceDataWritingModule(IUnityContainer container) : base(container)
        {
            
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
            
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // Callers of the dialog service must pass exactly these key strings, or the dialog
            // lookup fails.
            containerRegistry.RegisterDialog<CreateNewTaskView, CreateNewTaskViewModel>("CreateNewTaskView");
            // This dialog and the next are reused from the DeviceRegisters namespaces.
            containerRegistry.RegisterDialog<RegisterSelectionView, RegisterSelectionViewModel>("RegisterSelectionView");
            containerRegistry.RegisterDialog<DeviceRegisterSelectionView,DeviceRegisterSelectionViewModel>("DeviceRegisterSelectionView");
            
            // With no name given, Prism keys this view by its type name for navigation requests.
            containerRegistry.RegisterForNavigation<DeviceDataWritingView>();
        }
    }
}
