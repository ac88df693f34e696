using Prism.Ioc;
using Telecom.Flowmeter.Common.Modules;
using Telecom.Flowmeter.Modules.DiagnosticDevice.Views;
using Unity;

namespace Telecom.Flowmeter.Modules.DiagnosticDevice
{
    /// <summary>
    /// Registers the device diagnostics page under "DiagnosticDeviceView", the name the dashboards
    /// navigate the middle region to.
    /// </summary>
    public class DiagnosticDeviceModule : CommonModule
    {
        public DiagnosticDeviceModule(IUnityContainer container) : base(container)
        {
        }

        protected override void RegisterTypesModule(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<DiagnosticDeviceView>();
        }

        protected override void InitializeModule(IContainerProvider containerProvider)
        {
        }
    }
}
