/*
 * Backs the mode-selection dialog. It receives the device's current mode through the
 * "operationMode" dialog parameter and exposes one boolean per mode for option-style binding. When
 * Accept closes the dialog with OK, it returns the chosen mode under the same key. Setting any Is*
 * property to true records the matching OperationModeEnum, so the last option switched on decides
 * the result. Cancel, or a Modbus disconnection while the dialog is open, closes the dialog with
 * Cancel. The connection subscription taken in the constructor is released in OnDialogClosed.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.OperationModeChange.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;

namespace Telecom.Flowmeter.Modules.OperationModeChange.ViewModels
{
    class MasterChangeModeViewModel : BindableBase, IDialogAware
    {
        #region Variables
        bool _IsOperation;
        /// <summary>
        /// These Can* flags are bindable enable switches for the four mode options, and they start
        /// as true.
        /// </summary>
        bool _CanOperation = true;
        public bool CanOperation
        {
            get => _CanOperation;
            set => SetProperty(ref _CanOperation, value);
        }
        bool _IsMaintenance;
        bool _CanMaintenance = true;
        public bool CanMaintenance
        {
            get => _CanMaintenance;
            set => SetProperty(ref _CanMaintenance, value);
        }
        bool _IsCalibration;
        bool _CanCalibration = true;
        public bool CanCalibration
        {
            get => _CanCalibration;
            set => SetProperty(ref _CanCalibration, value);
        }
        bool _IsEmulation;
        bool _CanEmulator = true;
        public bool CanEmulator
        {
            get => _CanEmulator;
            set => SetProperty(ref _CanEmulator, value);
        }

        IDialogService _dialogService;
        IBusyIndicatorService _busyIndicatorService;
        IModbus _modbusService;
        #endregion

        #region Propertes
        private DelegateCommand _ParametersCommand;
        public DelegateCommand ParametersCommand
        {
            get => _ParametersCommand;
            private set => SetProperty(ref _ParametersCommand, value);
        }
        private DelegateCommand _AcceptCommand;
        public DelegateCommand AcceptCommand
        {
            get => _AcceptCommand;
            private set => SetProperty(ref _AcceptCommand, value);
        }
        private DelegateCommand _CancelCommand;
        public DelegateCommand CancelCommand
        {
            get => _CancelCommand;
            private set => SetProperty(ref _CancelCommand, value);
        }

        /// <summary>
        /// Setting false leaves OperationMode unchanged. Example: if Operating was checked and the
        /// user picks Maintenance, then IsMaintenance = true makes OperationMode Maintenance,
        /// whatever order IsOperation = false arrives in.
        /// </summary>
        public bool IsOperation
        {
            get { return _IsOperation; }
            set
            {
                if (value)
                {
                    OperationMode = OperationModeEnum.Operating;
                }
                SetProperty(ref _IsOperation, value);
            }
        }

        public bool IsMaintenance
        {
            get { return _IsMaintenance; }
            set
            {
                if (value)
                {
                    OperationMode = OperationModeEnum.Maintenance;
                }
                SetProperty(ref _IsMaintenance, value);
            }
        }

        public bool IsCalibration
        {
            get { return _IsCalibration; }
            set
            {
                if (value)
                {
                    OperationMode = OperationModeEnum.Calibration;
                }
                SetProperty(ref _IsCalibration, value);
            }
        }

        public bool IsEmulation
        {
            get { return _IsEmulation; }
            set
            {
                if (value)
                {
                    OperationMode = OperationModeEnum.Emulation;
                }
                SetProperty(ref _IsEmulation, value);
            }
        }

        /// <summary>
        /// First set in OnDialogOpened from the caller's parameter, then overwritten by whichever
        /// Is* setter last receives true.
        /// </summary>
        public OperationModeEnum OperationMode { get; private set; }

        public string Title => Resources.ModeSelection;
        #endregion

        /// <summary>
        /// The Prism dialog service listens to this event; invoking it with a result closes the
        /// dialog and hands that result to the caller's callback.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        public MasterChangeModeViewModel(IModbus modbusService, IDialogService dialogService, IBusyIndicatorService busyIndicatorService)
        {
            _modbusService = modbusService;
            _dialogService = dialogService;
            _busyIndicatorService = busyIndicatorService;
            // Paired with the unsubscribe in OnDialogClosed. A connection change while the dialog
            // is open can then close it.
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;

            AcceptCommand = new DelegateCommand(AcceptExecute);
            CancelCommand = new DelegateCommand(CancelExecute);
            ParametersCommand = new DelegateCommand(ParametersExecute);

            CanCalibration = CanEmulator = CanMaintenance = CanOperation = true;
        }

        #region Events
        /// <summary>
        /// Only Disconnection is handled. RequestClose is raised through the dispatcher, so the
        /// dialog closes on the dispatcher thread even if the event comes from elsewhere.
        /// </summary>
        private async void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            if (e.ConnectionType == ConnectionTypeEnum.Disconnection)
            {
                await DispatcherExtension.Dispatcher.InvokeAsync(() =>
                {
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
                });
            }
        }
        #endregion

        #region Methods
        private void ParametersExecute()
        {
            // This requires a connected device. Device groups not listed open no dialog.
            switch (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code)
            {
                case DeviceGroupEnum.GasUltraSonic:
                    // Both emulation dialogs are opened with no parameters and no callback, so
                    // their outcome does not change the mode chosen in this dialog.
                    _dialogService.ShowDialog("GasUltraSonicEmulationModeView", null, null);
                    break;
                case DeviceGroupEnum.GasPitot:
                    _dialogService.ShowDialog("GasPitotEmulationModeView", null, null);
                    break;
            }
        }

        void CancelExecute()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        /// <summary>
        /// If no option was changed, the mode returned is the one passed in when the dialog opened.
        /// The "operationMode" key is the one the caller reads back.
        /// </summary>
        void AcceptExecute()
        {
            DialogParameters parameters = new DialogParameters();
            parameters.Add("operationMode", OperationMode);
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Removing the handler stops later connection events from reaching a view model whose
        /// dialog is already closed.
        /// </summary>
        public void OnDialogClosed()
        {
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The backing fields are written directly instead of through the Is* setters, so
            // OperationMode keeps the passed value. The notifications are then raised by hand.
            // Example: Calibration leaves only _IsCalibration true.
            OperationMode = parameters.GetValue<OperationModeEnum>("operationMode");
            _IsOperation = OperationMode == OperationModeEnum.Operating;
            _IsMaintenance = OperationMode == OperationModeEnum.Maintenance;
            _IsCalibration = OperationMode == OperationModeEnum.Calibration;
            _IsEmulation = OperationMode == OperationModeEnum.Emulation;
            RaisePropertyChanged("IsOperation");
            RaisePropertyChanged("IsMaintenance");
            RaisePropertyChanged("IsCalibration");
            RaisePropertyChanged("IsEmulation");
        }

        #endregion
    }
}
