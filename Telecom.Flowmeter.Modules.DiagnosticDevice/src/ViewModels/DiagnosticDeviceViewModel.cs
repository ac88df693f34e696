using Prism.Mvvm;
using Telecom.Flowmeter.Services.DiagnosticDevice;

namespace Telecom.Flowmeter.Modules.DiagnosticDevice.ViewModels
{
    /// <summary>
    /// Hands the view the diagnostic device service, which raises its own property changes as it
    /// reads the device: time and its difference from the computer's, work mode, integrity, status
    /// bits and diagnostic units.
    /// </summary>
    public class DiagnosticDeviceViewModel : BindableBase
    {
        public DiagnosticDeviceViewModel(IDiagnosticDeviceService diagnosticDeviceService)
        {
            DiagnosticDeviceService = diagnosticDeviceService;
        }

        public IDiagnosticDeviceService DiagnosticDeviceService { get; }
    }
}
