using NLog;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Modules.DeviceRegisters.ViewModels;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Unity;

namespace Telecom.Flowmeter.Modules.DeviceDataWriting.ViewModels
{
    /// <summary>
    /// The register selection dialog under this module's name: the selection dialog of the
    /// registers module ("allRegisters" and "selectedRegisters" in, "selectedRegisters" out).
    /// </summary>
    internal class RegisterSelectionViewModel : DeviceRegisterSelectionViewModel
    {
        public RegisterSelectionViewModel(IUnityContainer container, IModbus modbusService, IDialogService dialogService,
                                          INotificationService notification, ILogger logger)
            : base(container, modbusService, dialogService, notification, logger)
        {
        }
    }
}
