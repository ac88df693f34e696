/*
 * Backs the development page with two commands, each driven by a dialog. ChangePasswordExecute
 * shows "ChangePasswordView" and, on OK, passes the returned login and password to
 * ModbusService.AuthService.ChangePassword, then reports the outcome. LoadDefaultValuesExecute
 * shows "LoadDefaultValuesView" and, on OK, builds serial settings from the returned connection
 * and loads the register profiles of the chosen firmware. It writes them through
 * ModbusService.LoadDefaultValuesAsync behind a cancellable busy indicator that follows the status
 * callbacks. All work happens in the dialog callbacks, after the dialog closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Prism.Commands;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.Development.Properties;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.Models;
using Unity;

namespace Telecom.Flowmeter.Modules.Development.ViewModels
{
    /// <summary>
    /// The developer's page: opens the change-password and load-default-values dialogs and does
    /// the work their results hand back.
    /// </summary>
    internal class DevelopmentViewModel : UnloadableViewModel
    {
        private readonly IDialogService _dialogService;

        public DevelopmentViewModel(IUnityContainer container, IDialogService dialogService) : base(container)
        {
            _dialogService = dialogService;
            ChangePasswordCommand = new DelegateCommand(ChangePasswordExecute);
            LoadDefaultValuesCommand = new DelegateCommand(LoadDefaultValuesExecute);
        }

        public DelegateCommand ChangePasswordCommand { get; }

        public DelegateCommand LoadDefaultValuesCommand { get; }

        private void ChangePasswordExecute()
        {
            // The dialog opens with no input; everything it returns arrives in result.Parameters.
            _dialogService.ShowDialog("ChangePasswordView", new DialogParameters(), result =>
            {
                // Any result other than OK leaves the password untouched and shows nothing.
                if (result.Result != ButtonResult.OK)
                    return;

                if (ModbusService.AuthService.ChangePassword(result.Parameters.GetValue<string>("login"), result.Parameters.GetValue<string>("password")))
                    NotificationService.ShowSuccess(Resources.PasswordHasChanged, true);
                else
                    NotificationService.ShowError(Resources.PasswordNotChanged, true);
            });
        }

        private void LoadDefaultValuesExecute()
        {
            // The callback is async, so ShowDialog does not wait for the upload to finish.
            _dialogService.ShowDialog("LoadDefaultValuesView", new DialogParameters(), async result =>
            {
                if (result.Result != ButtonResult.OK)
                    return;

                // The keys "connection", "firmWareProfile" and "deviceType" must match what the
                // dialog puts in its result. The connection is used without a null check, so an OK
                // result needs one.
                var connection = result.Parameters.GetValue<DevelopmentConnectionModel>("connection");
                var firmWare = result.Parameters.GetValue<FirmWareModel>("firmWareProfile");
                // A field-by-field copy; note that DataBits maps to DataBit and Address maps to
                // SlaveAddress.
                var setting = new SerialPortSettingModel
                {
                    PortName = connection.Port,
                    BaudRate = connection.BaudRate,
                    DataBit = connection.DataBits,
                    Parity = connection.Parity,
                    StopBits = connection.StopBits,
                    Protocol = connection.Protocol,
                    SlaveAddress = connection.Address,
                    Timeout = connection.Timeout
                };
                // The dialog may hand back no firmware; then there are no profiles to write.
                var profiles = firmWare == null
                    ? new List<RegisterProfileModel>()
                    : SqliteAccessService.RegisterProfiles.GetAll(firmWare.Id).ToList();

                // Only the busy indicator's cancel callback cancels this source.
                var cancellationToken = new CancellationTokenSource();
                // The bar first spans the profile count, for example 0 to 120 for 120 profiles.
                // The first WriteDefaultValues callback replaces that maximum with e.MaxValue.
                var busyIndicator = new BusyIndicatorProgress(0, profiles.Count)
                {
                    Title = Resources.UploadDeviceData,
                    ShowProgress = true,
                    CancelCallback = () => cancellationToken.Cancel()
                };
                BusyIndicatorService.Show(busyIndicator);
                try
                {
                    await ModbusService.LoadDefaultValuesAsync(setting, profiles, result.Parameters.GetValue<DeviceTypeModel>("deviceType"),
                        cancellationToken.Token, e =>
                        {
                            // Progress statuses move the bar, Success and a user abort each give
                            // their own message, and every other status is shown as an error
                            // together with e.Content.
                            switch (e.Status)
                            {
                                case ConnectStatusEnum.WriteDefaultValues:
                                    busyIndicator.Maximum = e.MaxValue;
                                    busyIndicator.Value = e.Progress;
                                    break;
                                case ConnectStatusEnum.Success:
                                    NotificationService.ShowSuccess(Resources.DefaultValuesLoaded, true);
                                    break;
                                // A user abort is reported as info, not as an error.
                                case ConnectStatusEnum.OperationAbortedUser:
                                    NotificationService.ShowInfo(Resources.DefaultValuesNotLoaded, true);
                                    break;
                                default:
                                    NotificationService.ShowError($"{Resources.DefaultValuesNotLoaded} {e.Content}", true);
                                    break;
                            }
                        });
                }
                finally
                {
                    // Hiding in finally removes the indicator even when the upload throws.
                    BusyIndicatorService.Hide();
                }
            });
        }
    }
}
