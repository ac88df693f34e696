/*
 * Settings page that opens the date/time and corrective factor settings in the shared
 * "ConfigurationDialogView". Each command builds a new settings view model from the inherited
 * Modbus, notification and logger services and hands it to the dialog as "inViewModel". On an OK
 * result it copies the returned "outViewModel" back into that same object. Any other result leaves
 * the object as the dialog left it.
 */
using Prism.Commands;
using Prism.Regions;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Unity;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DateTime;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors;

namespace Telecom.Flowmeter.Modules.DeviceSettings.ViewModels
{
    internal class LiquidCoriolisDeviceSettingViewModel : UnloadableViewModel
    {
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Diagnostic device service, passed on only to the corrective factors view model.
        /// </summary>
        IDiagnosticDeviceService ModeService;
        public DatetimeSettingsViewModel DatetimeSettings { get; set; }
        public CorrectiveFactorsViewModel CorrectiveFactorSettings { get; set; }

        public DelegateCommand ShowDatetimeDialogCommand { get; }
        public DelegateCommand ShowCorrectiveFactorsDialogCommand { get; }

        public LiquidCoriolisDeviceSettingViewModel(IUnityContainer container, IDialogService dialogService, IDiagnosticDeviceService modeService) : base(container, Resources.TitleModule)
        {
            _dialogService = dialogService;
            ModeService = modeService;
            ShowDatetimeDialogCommand = new DelegateCommand(ShowDatetimeDialogExecute);
            ShowCorrectiveFactorsDialogCommand = new DelegateCommand(ShowCorrectiveFactorsDialogExecute);
        }

        private void ShowCorrectiveFactorsDialogExecute()
        {
            var dialogParameters = new DialogParameters();

            // A new instance is made for each opening, so nothing from an earlier dialog carries
            // over into this one.
            CorrectiveFactorSettings = new CorrectiveFactorsViewModel(ModbusService, NotificationService, Logger, ModeService);
            dialogParameters.Add("inViewModel", CorrectiveFactorSettings);

            _dialogService.ShowDialog("ConfigurationDialogView", dialogParameters, dialogResult =>
            {
                // The dialog closes with Cancel on a Modbus disconnection; returning here skips
                // the copy.
                if (dialogResult.Result != ButtonResult.OK)
                {
                    return;
                }

                // ConfigurationDialogViewModel puts here a clone of the object it was given, taken
                // at opening or after the last successful write, so copying it back drops edits
                // that were never written.
                var result = dialogResult.Parameters.GetValue<Dialogs.BaseSettingsViewModel>("outViewModel");

                // Сохранение результата в свойство
                CorrectiveFactorSettings.CopyDataFrom(result);

            });
        }

        private void ShowDatetimeDialogExecute()
        {
         
            var dialogParameters = new DialogParameters();

            DatetimeSettings = new DatetimeSettingsViewModel(ModbusService, NotificationService, Logger);
            dialogParameters.Add("inViewModel", DatetimeSettings);

            _dialogService.ShowDialog("ConfigurationDialogView", dialogParameters, dialogResult =>
            {
                if (dialogResult.Result != ButtonResult.OK)
                {
                    return;
                }

                var result = dialogResult.Parameters.GetValue<Dialogs.BaseSettingsViewModel>("outViewModel");

                // Сохранение результата в свойство
                DatetimeSettings.CopyDataFrom(result);

            });
        }
    }

}
