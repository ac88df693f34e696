using System;
using Prism.Mvvm;
using Telecom.Flowmeter.Modules.AllDevices.Models;
using Unity;

namespace Telecom.Flowmeter.Modules.AllDevices.UserControls
{
    /// <summary>
    /// The diagnostic session part of the device list: follows the device selected in the list and
    /// tells the list when a session was imported, so the list reloads.
    /// </summary>
    public class RecordingDiagnosticSessionViewModel : BindableBase
    {
        private DeviceWithStatusModel _Device;

        public RecordingDiagnosticSessionViewModel(IUnityContainer container)
        {
            Container = container;
        }

        protected IUnityContainer Container { get; }

        public event EventHandler SessionImported;

        public DeviceWithStatusModel Device
        {
            get => _Device;
            private set => SetProperty(ref _Device, value);
        }

        public void SetDevice(DeviceWithStatusModel device)
        {
            Device = device;
        }

        protected void OnSessionImported()
        {
            SessionImported?.Invoke(this, EventArgs.Empty);
        }
    }
}
