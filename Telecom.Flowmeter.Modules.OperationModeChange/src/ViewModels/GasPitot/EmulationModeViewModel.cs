/*
 * View model for a Prism dialog that edits the device's emulation values over Modbus. When the
 * dialog opens, Init looks up registers through the Modbus service and wraps each in a
 * WrapperRegister for binding: four for the first measuring point and seven emulation registers
 * that take no point. Accept asks for confirmation, then writes the seven emulation wrappers one
 * after another and closes with OK only if all of them succeed. Cancel, a "No" answer or any
 * ConnectionChanged event closes the dialog with Cancel. The constructor subscribes to
 * ConnectionChanged, and OnDialogClosed removes that subscription.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Modules.OperationModeChange.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.OperationModeChange.ViewModels.GasPitot
{
    internal class EmulationModeViewModel : BindableBase, IDialogAware
    {

        #region Fields
        /// <summary>
        /// All wrapper fields stay null until Init runs from OnDialogOpened, so bindings and
        /// WriteRegisters see null before the dialog is opened.
        /// </summary>
        private WrapperRegister _FlowRateMassW;
        private WrapperRegister _VolumeFlowActualConditionW;
        private WrapperRegister _VolumeFlowNormalConditionW;
        private WrapperRegister _DensityNormMethodW;
        private WrapperRegister _EmulTemperatureW;
        private WrapperRegister _EmulVelocityOfSoundW;
        private WrapperRegister _EmulMolarMassW;
        private WrapperRegister _EmulFlowRateMassW;
        private WrapperRegister _EmulDensityW;
        private WrapperRegister _EmulNormDensityW;
        private WrapperRegister _EmulPressureW;


        /// <summary>
        /// The same service supplies register lookups, device properties and the connection event
        /// that closes the dialog.
        /// </summary>
        private IModbus _modbusService;
        private IBusyIndicatorService _busyIndicatorService;
        private INotificationService _notificationService;
        #endregion

        #region Constructor
        /// <summary>
        /// The ConnectionChanged subscription made here lasts until OnDialogClosed, so the service
        /// keeps a reference to this instance for the dialog's lifetime.
        /// </summary>
        public EmulationModeViewModel(IModbus modbusService, INotificationService notificationService, IBusyIndicatorService busyIndicatorService)
        {
            _modbusService = modbusService;
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;

            _notificationService = notificationService;
            _busyIndicatorService = busyIndicatorService;

            AcceptCommand = new DelegateCommand(AcceptExecute);
            CancelCommand = new DelegateCommand(CancelExecute);
        }
        #endregion

        #region Properties
        public WrapperRegister EmulTemperatureW
        {
            get => _EmulTemperatureW;
            set => SetProperty(ref _EmulTemperatureW, value);
        }

        public WrapperRegister EmulVelocityOfSoundW
        {
            get => _EmulVelocityOfSoundW;
            set => SetProperty(ref _EmulVelocityOfSoundW, value);
        }

        public WrapperRegister EmulMolarMassW
        {
            get => _EmulMolarMassW;
            set => SetProperty(ref _EmulMolarMassW, value);
        }

        public WrapperRegister EmulFlowRateMassW
        {
            get => _EmulFlowRateMassW;
            set => SetProperty(ref _EmulFlowRateMassW, value);
        }

        public WrapperRegister EmulDensityW
        {
            get => _EmulDensityW;
            set => SetProperty(ref _EmulDensityW, value);
        }

        public WrapperRegister EmulNormDensityW
        {
            get => _EmulNormDensityW;
            set => SetProperty(ref _EmulNormDensityW, value);
        }

        public WrapperRegister EmulPressureW
        {
            get => _EmulPressureW;
            set => SetProperty(ref _EmulPressureW, value);
        }

        public WrapperRegister DensityNormMethodW
        {
            get => _DensityNormMethodW;
            set => SetProperty(ref _DensityNormMethodW, value);
        }

        public WrapperRegister VolumeFlowNormalConditionW
        {
            get => _VolumeFlowNormalConditionW;
            set => SetProperty(ref _VolumeFlowNormalConditionW, value);
        }

        public WrapperRegister VolumeFlowActualConditionW
        {
            get => _VolumeFlowActualConditionW;
            set => SetProperty(ref _VolumeFlowActualConditionW, value);
        }

        public WrapperRegister FlowRateMassW
        {
            get => _FlowRateMassW;
            set => SetProperty(ref _FlowRateMassW, value);
        }

        public DelegateCommand AcceptCommand { get; private set; }

        public DelegateCommand CancelCommand { get; private set; }

        /// <summary>
        /// The dialog header text comes from the SettingEmulMode resource, so it follows the
        /// resource culture.
        /// </summary>
        public string Title => Resources.SettingEmulMode;

        public event Action<IDialogResult> RequestClose;
        #endregion

        #region Methods
        /// <summary>
        /// Any exception stops the sequence: wrappers assigned before it keep their new values,
        /// later ones keep their old values, and the error is shown instead of being rethrown.
        /// </summary>
        private void Init()
        {
            try
            {
                // First() throws when the device has no measuring points, which skips every
                // assignment below and goes to the catch.
                var measurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();

                FlowRateMassW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FlowRateMass, measurePoint));

                VolumeFlowActualConditionW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.VolumeFlowActualCondition, measurePoint));

                VolumeFlowNormalConditionW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.VolumeFlowNormalCondition, measurePoint));

                DensityNormMethodW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.DensityNormMethod, measurePoint));

                // From here on, the emulation registers are looked up by code alone, with no
                // measuring point.
                EmulTemperatureW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.EmulTemperature));

                EmulVelocityOfSoundW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.EmulVelocityOfSound));

                EmulMolarMassW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.EmulMolarMass));

                EmulFlowRateMassW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.EmulFlowRateMass));

                EmulDensityW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.EmulDensity));

                EmulNormDensityW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.EmulNormDensity));

                EmulPressureW = new WrapperRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.EmulPressure));

            }
            catch (Exception ex)
            {
                _notificationService.ShowError(ex, true);
            }
        }

        /// <summary>
        /// The close request is sent through InvokeAsync on the dispatcher from
        /// DispatcherExtension, so RequestClose runs on that dispatcher's thread. Any connection
        /// change, in either direction, ends the dialog.
        /// </summary>
        private async void ModbusService_ConnectionChanged(Services.Modbus.EventArgs.ConnectDeviceEventArg e)
        {
            await DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                RequestClose(new DialogResult(ButtonResult.Cancel));
            });
        }

        /// <summary>
        /// On "Yes", a failed write leaves the dialog open with the entered values, so the user can
        /// retry. On "No", the dialog closes as cancelled, not just the prompt.
        /// </summary>
        private async void AcceptExecute()
        {
            if (MessageBox.Show(Resources.ChangeModeDevice, Resources.WorkingHours,
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                _busyIndicatorService.Show(new BusyIndicatorWait());

                // WriteRegisters catches its own exceptions and returns false, so Hide below is
                // reached on both the success path and the failure path.
                if (await WriteRegisters())
                    RequestClose(new DialogResult(ButtonResult.OK));

                _busyIndicatorService.Hide();
            }
            else
                RequestClose(new DialogResult(ButtonResult.Cancel));
        }

        /// <summary>
        /// The order of writes is fixed. The first failure throws, and the writes after it are
        /// skipped, while nothing here undoes the writes already completed. One notification is
        /// shown for the whole batch.
        /// </summary>
        private async Task<bool> WriteRegisters()
        {
            try
            {
                await WriteRegister(EmulTemperatureW);
                await WriteRegister(EmulVelocityOfSoundW);
                await WriteRegister(EmulMolarMassW);
                await WriteRegister(EmulFlowRateMassW);
                await WriteRegister(EmulDensityW);
                await WriteRegister(EmulNormDensityW);
                await WriteRegister(EmulPressureW);

                _notificationService.ShowSuccess("Изменения успешно сохранено", true);
                return true;
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(ex, true);
                return false;
            }
        }

        /// <summary>
        /// Turns an unsuccessful result into an exception so that the catch in WriteRegisters
        /// reports it and stops the remaining writes. The thrown object is the result's
        /// InnerException.
        /// </summary>
        private async Task WriteRegister(WrapperRegister wrapper)
        {
            var result = await wrapper.WriteAsync(null);
            if (!result.IsSuccess)
                throw result.InnerException;
        }

        private void CancelExecute()
        {
            RequestClose(new DialogResult(ButtonResult.Cancel));
        }


        /// <summary>
        /// Closing is never vetoed, so a close request from the dialog service is always honoured.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// Unsubscribing here stops a closed dialog from reacting to later connection changes.
        /// </summary>
        public void OnDialogClosed()
        {
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
        }

        /// <summary>
        /// Init runs on every open and builds fresh wrappers, so values are read anew rather than
        /// carried over from an earlier open.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            Init();
        }
        #endregion
    }
}
