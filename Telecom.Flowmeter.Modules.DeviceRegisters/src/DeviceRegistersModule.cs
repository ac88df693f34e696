/*
 * Wires the device register screens into a Prism application by registering one navigation view
 * and two dialogs with the container, and does nothing at initialization.
 */
using Prism.Ioc;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.DeviceRegisters.ViewModels;
using Telecom.Flowmeter.Modules.DeviceRegisters.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.DeviceRegisters
{
    public class DeviceRegistersModule : CommonModule
    {
        public DeviceRegistersModule(IUnityContainer container)
            : base(container)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<DeviceRegistersView>();
            // Dialog keys come from nameof, so code that opens these dialogs must use the same
            // view class name, and renaming a view class changes its key.
            containerRegistry.RegisterDialog<DeviceRegisterSelectionView, DeviceRegisterSelectionViewModel>(nameof(DeviceRegisterSelectionView));
            containerRegistry.RegisterDialog<InputGroupNameView, InputGroupNameViewModel>(nameof(InputGroupNameView));
        }
    }
}
