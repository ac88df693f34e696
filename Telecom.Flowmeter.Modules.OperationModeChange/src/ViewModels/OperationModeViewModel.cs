/*
 * Shows the device's current operation mode on the dashboard and drives changes to it. The mode is
 * read from the SystemMode coil register into _operationMode, which backs the four read-only Is*
 * flags. Each read ends by raising their change notifications on the dispatcher. The command opens
 * the mode-selection dialog with the current mode and, on OK, writes the chosen mode through the
 * diagnostic device service. Maintenance to Operating on gas devices first goes through a
 * counter-correction dialog, Emulation through an emulation parameters dialog, and any other
 * change through a Yes/No message box. A ChangeDeviceModeEvent from elsewhere triggers a fresh
 * read.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Threading.Tasks;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.OperationModeChange.Properties;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.OperationModeChange.ViewModels
{
    class OperationModeViewModel : BindableBase
    {
        #region Variables
        DelegateCommand _ChangeOperationModeCommand;
        /// <summary>
        /// Looked up again on every read in GetOperationModeAsync.
        /// </summary>
        RegisterModel _systemModeRegister;
        IDiagnosticDeviceService _diagnosticDeviceService;
        /// <summary>
        /// This is the single source for the Is* flags. When a read fails it falls back to
        /// Operating.
        /// </summary>
        OperationModeEnum _operationMode;
        IModbus _modbusService;
        NLog.ILogger _logger;
        INotificationService _notificationService;
        IDialogService _dialogService;
        IBusyIndicatorService _busyIndicatorService;
        bool _CanOperation = true;
        public bool CanOperation
        {
            get { return _CanOperation; }
            set { SetProperty(ref _CanOperation, value); }
        }
        bool _CanMaintenance = true;
        public bool CanMaintenance
        {
            get { return _CanMaintenance; }
            set { SetProperty(ref _CanMaintenance, value); }
        }
        bool _CanCalibration = true;
        public bool CanCalibration
        {
            get { return _CanCalibration; }
            set { SetProperty(ref _CanCalibration, value); }
        }
        bool _CanEmulator = true;
        public bool CanEmulator
        {
            get { return _CanEmulator; }
            set { SetProperty(ref _CanEmulator, value); }
        }
        IEventAggregator EventAggregator;
        #endregion

        #region Propertes
        public DelegateCommand ChangeOperationModeCommand
        {
            get { return _ChangeOperationModeCommand; }
            set { SetProperty(ref _ChangeOperationModeCommand, value); }
        }

        /// <summary>
        /// These are computed properties, so the view sees a new value only when
        /// GetOperationModeAsync raises their notifications.
        /// </summary>
        public bool IsOperation => _operationMode == OperationModeEnum.Operating;
        public bool IsMaintenance => _operationMode == OperationModeEnum.Maintenance;
        public bool IsCalibration => _operationMode == OperationModeEnum.Calibration;
        public bool IsEmulation => _operationMode == OperationModeEnum.Emulation;
        #endregion

        public OperationModeViewModel(IModbus modbus, NLog.ILogger logger, IDialogService dialogService, 
            IBusyIndicatorService busyIndicatorService, INotificationService notificationService, IDiagnosticDeviceService diagnosticDeviceService)
        {
            _diagnosticDeviceService = diagnosticDeviceService;
            _busyIndicatorService = busyIndicatorService;
            _modbusService = modbus;
            _dialogService = dialogService;
            _notificationService = notificationService;
            _logger = logger;
            ChangeOperationModeCommand = new DelegateCommand(ChangeOperationModeExecute);

            CanCalibration = CanEmulator = CanMaintenance = CanOperation = true;
            // The event aggregator comes from the global service locator, not from constructor
            // injection.
            EventAggregator = CommonServiceLocator.ServiceLocator.Current.GetInstance<IEventAggregator>();
            EventAggregator.GetEvent<Common.Events.ChangeDeviceModeEvent>().Subscribe(ChangeMode);
            // This starts the first read. The constructor returns before the read finishes, and
            // the flags update when its finally block runs.
            GetOperationModeAsync();
        }

        #region Methods
        void ChangeOperationModeExecute()
        {
            DialogParameters parameters = new DialogParameters();
            // Passing the current mode lets the selection dialog preselect it.
            parameters.Add("operationMode", _operationMode);
            _dialogService.ShowDialog("ModeSelectionView", parameters, async (result) =>
            {
                // The mode is re-read before comparing, so the decision uses the device's present
                // mode and not the one shown when the dialog opened.
                await GetOperationModeAsync();
                if (result.Result == ButtonResult.OK)
                {
                    OperationModeEnum operationMode = result.Parameters.GetValue<OperationModeEnum>("operationMode");
                    // Choosing the mode already active writes nothing, and this return also skips
                    // the final read below.
                    if (_operationMode == operationMode)
                        return;

                    // Gas Pitot and gas ultrasonic devices leaving Maintenance for Operating go
                    // through the counter-correction dialog instead of the message box.
                    if(_operationMode == OperationModeEnum.Maintenance && operationMode == OperationModeEnum.Operating)
                    {
                        if(_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code == DeviceGroupEnum.GasPitot ||
                            _modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code == DeviceGroupEnum.GasUltraSonic)
                        {
                            DialogParameters counterParameters = new DialogParameters();
                            _dialogService.ShowDialog("CounterCorrection", counterParameters, async (counterResult) =>
                            {
                                // An OK or a Cancel result both lead to the write. Any other
                                // result leaves the mode unchanged.
                                if(counterResult.Result == ButtonResult.OK || counterResult.Result == ButtonResult.Cancel)
                                {
                                    await _diagnosticDeviceService.WorkModeChangeAsync(operationMode);
                                    await GetOperationModeAsync();
                                }
                            });
                            // This return skips the message box and the final read, because the
                            // counter dialog's callback does its own write and read.
                            return;
                        }
                    }

                    // Emulation skips the confirmation box. The mode is written only after the
                    // emulation parameters dialog returns OK. Device groups without an emulation
                    // dialog get no write.
                    if (operationMode == OperationModeEnum.Emulation)
                    {
                        StepTwo(operationMode);
                    }
                    else if (MessageBox.Show(Resources.ChangeModeDevice, Resources.WorkingHours, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The mode is re-read here only when the service reports that the write
                        // succeeded.
                        bool isExecuted = await _diagnosticDeviceService.WorkModeChangeAsync(operationMode);
                        if (isExecuted)
                            await GetOperationModeAsync();
                    }
                }
                // The final read runs on every path that falls through here, including when the
                // selection dialog was cancelled.
                await GetOperationModeAsync();
            });
        }

        /// <summary>
        /// This picks the emulation parameters dialog by the connected device's group.
        /// </summary>
        void StepTwo(OperationModeEnum operationMode)
        {
            switch (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code)
            {
                case DeviceGroupEnum.GasUltraSonic:
                    SetEmulGasFlowMeter("GasUltraSonicEmulationModeView", operationMode);
                    break;
                case DeviceGroupEnum.GasPitot:
                    SetEmulGasFlowMeter("GasPitotEmulationModeView", operationMode);
                    break;
            }
        }

        /// <summary>
        /// The mode is written only when the emulation dialog closes with OK, followed by a read to
        /// refresh the flags.
        /// </summary>
        void SetEmulGasFlowMeter(string dialogName, OperationModeEnum operationMode)
        {
            _dialogService.ShowDialog(dialogName, null, async (result) =>
            {
                if (result.Result == ButtonResult.OK)
                {
                    await _diagnosticDeviceService.WorkModeChangeAsync(operationMode);
                    await GetOperationModeAsync();
                }
            });
        }

        /// <summary>
        /// The register is read as coils into an OperationModeEnum. A failed promise, or an
        /// exception, leaves the mode as Operating; an exception is also logged and shown as an
        /// error notification.
        /// </summary>
        async Task GetOperationModeAsync()
        {
            try
            {
                _systemModeRegister = _modbusService.GetRegisterByCode(RegisterCodeEnum.SystemMode);
                PromiseResult<OperationModeEnum> readOperationModeProm = await _modbusService.ReadCoilsAsync<OperationModeEnum>(_systemModeRegister);
                if (readOperationModeProm.IsSuccess)
                {
                    _operationMode = readOperationModeProm.Result;
                }
                else
                    _operationMode = OperationModeEnum.Operating;
            }
            catch(Exception e)
            {
                _logger.Error(e);
                _notificationService.ShowError("Ошибка чтения режима работы прибора.", true);
                _operationMode = OperationModeEnum.Operating;
            }
            finally
            {
                // The synchronous Invoke raises the four notifications on the dispatcher thread,
                // whichever thread the await resumed on.
                DispatcherExtension.Dispatcher.Invoke(() => 
                {
                    RaisePropertyChanged("IsOperation");
                    RaisePropertyChanged("IsMaintenance");
                    RaisePropertyChanged("IsCalibration");
                    RaisePropertyChanged("IsEmulation");
                });
            }
        }

        /// <summary>
        /// This is the handler for ChangeDeviceModeEvent. It starts a read and returns without
        /// waiting for it.
        /// </summary>
        private void ChangeMode()
        {
            GetOperationModeAsync();
        }
        #endregion
    }
}
