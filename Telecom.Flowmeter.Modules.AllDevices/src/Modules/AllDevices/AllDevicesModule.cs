/*
 * Prism module for the device list screen. RegisterTypesModule registers seven dialogs, each under
 * a string name equal to its view class name. It then registers AllDevicesView for navigation and
 * immediately shows it in the main middle region. Code that opens these dialogs must pass exactly
 * these names.
 */
using Prism.Ioc;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.AllDevices.UserControls;
using Telecom.Flowmeter.Modules.AllDevices.ViewModels;
using Telecom.Flowmeter.Modules.AllDevices.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.AllDevices
{
    public class AllDevicesModule : CommonModule
    {
        public AllDevicesModule(IUnityContainer container) : base(container)
        {
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            // The string key is what a dialog service call must use to open this view with its
            // view model.
            containerRegistry.RegisterDialog<RecordTimeDiagnosticSessionView, RecordTimeDiagnosticSessionViewModel>("RecordTimeDiagnosticSessionView");
            containerRegistry.RegisterDialog<SerialConnectionView, SerialConnectionViewModel>("SerialConnectionView");
            containerRegistry.RegisterDialog<AuthenticationView, AuthenticationViewModel>("AuthenticationView");
            containerRegistry.RegisterDialog<EthernetConnectionView, EthernetConnectionViewModel>("EthernetConnectionView");
            containerRegistry.RegisterDialog<FoundDevicesView, FoundDevicesViewModel>("FoundDevicesView");
            containerRegistry.RegisterDialog<PasswordView, PasswordViewModel>("PasswordView");
            containerRegistry.RegisterDialog<FindDeviceView, FindDeviceViewModel>("FindDeviceView");
            containerRegistry.RegisterForNavigation<AllDevicesView>();

            // Runs after RegisterForNavigation so that the AllDevicesView name already resolves
            // when navigation is requested.
            RegionManager.RequestNavigate("MainContentMiddleRegion", nameof(AllDevicesView));
        }
    }
}
