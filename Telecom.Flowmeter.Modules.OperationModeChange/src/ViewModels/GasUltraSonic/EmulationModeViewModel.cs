/*
 * Edits a device's emulation settings in a Prism dialog. A bit mask read from the EmulSource
 * holding register decides which measured quantities are emulated, and a WrapperRegister per
 * quantity holds the value to emulate. OnDialogOpened calls Init, which reads the mask into
 * _emulSource and builds the wrappers; each IsEmul... checkbox property reads and changes one bit
 * of that field. On accept, after a Yes/No confirmation, WriteRegisters sends the mask and then
 * each enabled, changed value, and the dialog closes with OK only when every write succeeds. A
 * Modbus connection change closes the dialog with Cancel until OnDialogClosed removes the handler.
 */
using NLog;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Text;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Design.BusyIndicators;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.OperationModeChange.ViewModels.GasUltraSonic
{
    /// <summary>
    /// Implements IDialogAware so the Prism dialog service drives its lifetime: OnDialogOpened
    /// first, then the commands or a connection change raise RequestClose, then OnDialogClosed.
    /// </summary>
    class EmulationModeViewModel : BindableBase, IDialogAware
    {        
        /// <summary>
        /// Backing fields for the per-quantity value wrappers; each is created fresh in Init from
        /// the register with the matching code, so they are null until the dialog has opened.
        /// </summary>
        WrapperRegister _EmulActualConditionW;
        WrapperRegister _EmulDensityW;
        WrapperRegister _EmulFlowRateMassW;
        WrapperRegister _EmulMolarMassW;
        WrapperRegister _EmulNormDensityW;
        WrapperRegister _EmulPressureW;
        WrapperRegister _EmulStandardConditionW;
        WrapperRegister _EmulTemperatureW;
        WrapperRegister _EmulVelocityOfGasW;
        WrapperRegister _EmulVelocityOfSoundW;
               
        private IModbus _modbusService;
        private IBusyIndicatorService _busyIndicatorService;
        private INotificationService _notificationService;
        /// <summary>
        /// Register model of the emulation source mask, kept so WriteRegisters can write the edited
        /// mask back to the same register.
        /// </summary>
        private RegisterModel _EmulSourceRegister;
        ILogger _logger;

        /// <summary>
        /// Working copy of the emulation mask, one bit per quantity: 1 actual condition, 2 standard
        /// condition, 4 gas velocity, 8 sound velocity, 16 molar mass, 32 mass flow rate, 64
        /// density, 128 norm density, 256 temperature, 512 pressure. It is set from the device in
        /// Init and changed only by the IsEmul... setters until WriteRegisters sends it.
        /// </summary>
        uint _emulSource;

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public EmulationModeViewModel(IModbus modbusService, ILogger logger, INotificationService notificationService
            , IBusyIndicatorService busyIndicatorService)
        {
            _modbusService = modbusService;
            // Subscribed here and removed in OnDialogClosed, so a connection change closes only a
            // dialog that is still open.
            _modbusService.ConnectionChanged += ModbusService_ConnectionChanged;

            _notificationService = notificationService;
            _busyIndicatorService = busyIndicatorService;
            _logger = logger;

            this.AcceptCommand = new DelegateCommand(AcceptExecute);
            this.CancelCommand = new DelegateCommand(CancelExecute);
        }

        /// <summary>
        /// Any connection change, whatever its direction, closes the dialog with Cancel and writes
        /// nothing to the device; the close is run through the UI dispatcher.
        /// </summary>
        private async void ModbusService_ConnectionChanged(ConnectDeviceEventArg e)
        {
            await DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                this.RequestClose(new DialogResult(ButtonResult.Cancel));
            });
        }

        private void CancelExecute()
        {
            this.RequestClose(new DialogResult(ButtonResult.Cancel));
        }
        /// <summary>
        /// Asks for confirmation first; No closes the dialog with Cancel without touching the
        /// device. On Yes the busy indicator stays up while the writes run. On success the dialog
        /// closes with OK; on failure it stays open with the error notification WriteRegisters
        /// already showed, so the user can retry or cancel.
        /// </summary>
        private async void AcceptExecute()
        {
            if (System.Windows.MessageBox.Show(Properties.Resources.ChangeModeDevice, Properties.Resources.WorkingHours, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                _busyIndicatorService.Show<Telecom.Flowmeter.Design.BusyIndicators.BusyIndicatorWait>(new BusyIndicatorWait());
                var c = await WriteRegisters();                
                if (c)
                {
                    this.RequestClose(new DialogResult(ButtonResult.OK));
                }
                // Reached on both outcomes, because WriteRegisters reports failure through its
                // return value instead of throwing.
                _busyIndicatorService.Hide();
            }
            else
            {
                this.RequestClose(new DialogResult(ButtonResult.Cancel));
            }

        }

        /// <summary>
        /// Заголовок диалогового окна
        /// </summary>
        public string Title
        {
            get { return Telecom.Flowmeter.Modules.OperationModeChange.Properties.Resources.SettingEmulMode; }
        }

        /// <summary>Событие  для закрытия формы</summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Команда принять изменения и записать в устройство
        /// </summary>
        public DelegateCommand AcceptCommand { get; private set; }

        public DelegateCommand CancelCommand { get; private set; }

        /// <summary>
        /// Always allows closing; no check for unsaved edits is made.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            _modbusService.ConnectionChanged -= ModbusService_ConnectionChanged;
        }

        /// <summary>
        /// The parameters are not read; all state comes from the device through Init.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {            
            Init();
        }

        /// <summary>
        /// Writes the mask first, then each quantity whose checkbox is on and whose wrapper reports
        /// a change, in a fixed order. Quantities switched off are not written even if edited. The
        /// first failed write throws out of the sequence, so later writes are skipped while earlier
        /// ones stay on the device; the error is logged and shown and false is returned. Example:
        /// mask 257 with only the temperature wrapper changed writes the mask, then temperature.
        /// </summary>
        private async Task<bool> WriteRegisters()
        {
            try
            {
                // The mask is sent as the four bytes BitConverter.GetBytes produces for a uint, in
                // the platform's byte order.
                await WriteRegister(EmulSourceRegister, BitConverter.GetBytes(_emulSource));

                if (IsEmulActualCondition && EmulActualConditionW.IsChanged)
                {
                    await WriteRegister(EmulActualConditionW);
                }

                if (IsEmulDensity && EmulDensityW.IsChanged)
                {
                    await WriteRegister(EmulDensityW);
                }

                if (IsEmulFlowRateMass && EmulFlowRateMassW.IsChanged)
                {
                    await WriteRegister(EmulFlowRateMassW);
                }

                if (IsEmulMolarMass && EmulMolarMassW.IsChanged)
                {
                    await WriteRegister(EmulMolarMassW);
                }

                if (IsEmulNormDensity && EmulNormDensityW.IsChanged)
                {
                    await WriteRegister(EmulNormDensityW);
                }

                if (IsEmulPressure && EmulPressureW.IsChanged)
                {
                    await WriteRegister(EmulPressureW);
                }

                if (IsEmulStandardCondition && EmulStandardConditionW.IsChanged)
                {
                    await WriteRegister(EmulStandardConditionW);
                }

                if (IsEmulTemperature && EmulTemperatureW.IsChanged)
                {
                    await WriteRegister(EmulTemperatureW);
                }

                if (IsEmulVelocityOfGas && EmulVelocityOfGasW.IsChanged)
                {
                    await WriteRegister(EmulVelocityOfGasW);
                }

                if (IsEmulVelocityOfSound && EmulVelocityOfSoundW.IsChanged)
                {
                    await WriteRegister(EmulVelocityOfSoundW);
                    
                }
                // Reached only if every write above succeeded.
                _notificationService.ShowSuccess("Изменения успешно сохранено", true);
                return true;
            }
            catch (Exception e)
            {
                _logger.Error<Exception>(e);
                _notificationService.ShowError(e, true);
                return false;
            }
        }


        /// <summary>
        /// Turns a failed write result into an exception so WriteRegisters can stop at the first
        /// failure with a single catch.
        /// </summary>
        private async Task WriteRegister(WrapperRegister wrapper)
        {
            var result = await wrapper.WriteAsync();
            if (!result.IsSuccess)
            {
                
                throw result.InnerException;
            }
        }


        /// <summary>
        /// Same failure-to-exception conversion as the wrapper overload, for a raw byte value
        /// written through the Modbus service.
        /// </summary>
        private async Task WriteRegister(RegisterModel register, byte[] newValue)
        {
            var result = await _modbusService.WriteRegisterAsync(register, newValue, true);
            if (!result.IsSuccess)
            {                
                throw result.InnerException;
            }         
        }

        /// <summary>
        /// Reads the current mask synchronously before building the wrappers. If a register lookup
        /// or the read throws, every step after it is skipped, so the mask and some wrappers stay
        /// as they were; the error is shown but not logged, and the dialog stays open.
        /// </summary>
        private void Init()
        {
            try
            {
                var EmulSource = _modbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.EmulSource);
                _modbusService.ReadHoldingRegister(EmulSource);

                EmulActualConditionW = new WrapperRegister(_modbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.EmulActualCondition));
                EmulDensityW = new WrapperRegister(_modbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.EmulDensity));
                EmulFlowRateMassW = new WrapperRegister(_modbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.EmulFlowRateMass));
                EmulMolarMassW = new WrapperRegister(_modbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.EmulMolarMass));
                EmulNormDensityW = new WrapperRegister(_modbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.EmulNormDensity));
                EmulPressureW = new WrapperRegister(_modbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.EmulPressure));
                EmulStandardConditionW = new WrapperRegister(_modbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.EmulStandardCondition));
                EmulTemperatureW = new WrapperRegister(_modbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.EmulTemperature));
                EmulVelocityOfGasW = new WrapperRegister(_modbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.EmulVelocityOfGas));
                EmulVelocityOfSoundW = new WrapperRegister(_modbusService.GetRegisterByCode(BusinessAccess.Enums.RegisterCodeEnum.EmulVelocityOfSound));


                EmulSourceRegister = EmulSource;
                // The register value is converted as a ushort and widened into the uint field; for
                // example a register value of 257 gives _emulSource = 257, which turns on actual
                // condition (1) and temperature (256).
                _emulSource = EmulSourceRegister.Value.Convert<ushort>();

                // The IsEmul... getters are computed from _emulSource, so assigning the field
                // alone does not refresh the bindings; each flag is announced here.
                RaisePropertyChanged(nameof(IsEmulActualCondition));
                RaisePropertyChanged(nameof(IsEmulDensity));
                RaisePropertyChanged(nameof(IsEmulFlowRateMass));
                RaisePropertyChanged(nameof(IsEmulMolarMass));
                RaisePropertyChanged(nameof(IsEmulNormDensity));
                RaisePropertyChanged(nameof(IsEmulPressure));
                RaisePropertyChanged(nameof(IsEmulStandardCondition));
                RaisePropertyChanged(nameof(IsEmulTemperature));
                RaisePropertyChanged(nameof(IsEmulVelocityOfGas));
                RaisePropertyChanged(nameof(IsEmulVelocityOfSound));
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(ex, true);
            }
        }


        /// <summary>
        /// Setting these raises PropertyChanged, so bound editors pick up the new objects created
        /// in Init.
        /// </summary>
        public RegisterModel EmulSourceRegister
        {
            get { return _EmulSourceRegister; }
            set { SetProperty(ref _EmulSourceRegister, value); }
        }
        public WrapperRegister EmulActualConditionW
        {
            get { return _EmulActualConditionW; }
            set { SetProperty(ref _EmulActualConditionW, value); }
        }

        public WrapperRegister EmulDensityW
        {
            get { return _EmulDensityW; }
            set { SetProperty(ref _EmulDensityW, value); }
        }

        public WrapperRegister EmulFlowRateMassW
        {
            get { return _EmulFlowRateMassW; }
            set { SetProperty(ref _EmulFlowRateMassW, value); }
        }

        public WrapperRegister EmulMolarMassW
        {
            get { return _EmulMolarMassW; }
            set { SetProperty(ref _EmulMolarMassW, value); }
        }

        public WrapperRegister EmulNormDensityW
        {
            get { return _EmulNormDensityW; }
            set { SetProperty(ref _EmulNormDensityW, value); }
        }

        public WrapperRegister EmulPressureW
        {
            get { return _EmulPressureW; }
            set { SetProperty(ref _EmulPressureW, value); }
        }

        public WrapperRegister EmulStandardConditionW
        {
            get { return _EmulStandardConditionW; }
            set { SetProperty(ref _EmulStandardConditionW, value); }
        }

        public WrapperRegister EmulTemperatureW
        {
            get { return _EmulTemperatureW; }
            set { SetProperty(ref _EmulTemperatureW, value); }
        }

        public WrapperRegister EmulVelocityOfGasW
        {
            get { return _EmulVelocityOfGasW; }
            set { SetProperty(ref _EmulVelocityOfGasW, value); }
        }

        public WrapperRegister EmulVelocityOfSoundW
        {
            get { return _EmulVelocityOfSoundW; }
            set { SetProperty(ref _EmulVelocityOfSoundW, value); }
        }

        /// <summary>
        /// Each checkbox flag reads one bit of _emulSource, and its setter adds or subtracts that
        /// bit's value. Example: with mask 1, setting IsEmulNormDensity true gives 129, and setting
        /// it false again gives 1. The change stays local until WriteRegisters sends the mask.
        /// </summary>
        public bool IsEmulNormDensity
        {
            get { return (_emulSource & 128) > 0; }
            set
            {
                if (value)
                {
                    _emulSource += 128;
                }
                else
                {
                    _emulSource -= 128;
                }
                RaisePropertyChanged(nameof(IsEmulNormDensity));
            }
        }

        public bool IsEmulDensity
        {
            get { return (_emulSource & 64) > 0; }
            set
            {
                if (value)
                {
                    _emulSource += 64;
                }
                else
                {
                    _emulSource -= 64;
                }
                RaisePropertyChanged(nameof(IsEmulDensity));
            }
        }

        public bool IsEmulFlowRateMass
        {
            get { return (_emulSource & 32) > 0; }
            set
            {
                if (value)
                {
                    _emulSource += 32;
                }
                else
                {
                    _emulSource -= 32;
                }
                RaisePropertyChanged(nameof(IsEmulFlowRateMass));
            }
        }

        public bool IsEmulMolarMass
        {
            get { return (_emulSource & 16) > 0; }
            set
            {
                if (value)
                {
                    _emulSource += 16;
                }
                else
                {
                    _emulSource -= 16;
                }
                RaisePropertyChanged(nameof(IsEmulMolarMass));
            }
        }

        public bool IsEmulVelocityOfSound
        {
            get { return (_emulSource & 8) > 0; }
            set
            {
                if (value)
                {
                    _emulSource += 8;
                }
                else
                {
                    _emulSource -= 8;
                }
                RaisePropertyChanged(nameof(IsEmulVelocityOfSound));
            }
        }

        public bool IsEmulVelocityOfGas
        {
            get { return (_emulSource & 4) > 0; }
            set
            {
                if (value)
                {
                    _emulSource += 4;
                }
                else
                {
                    _emulSource -= 4;
                }
                RaisePropertyChanged(nameof(IsEmulVelocityOfGas));
            }
        }

        public bool IsEmulStandardCondition
        {
            get { return (_emulSource & 2) > 0; }
            set
            {
                if (value)
                {
                    _emulSource += 2;
                }
                else
                {
                    _emulSource -= 2;
                }
                RaisePropertyChanged(nameof(IsEmulStandardCondition));
            }
        }

        /// <summary>
        /// Bit value 1, the lowest bit, so the setter uses ++ and -- in place of adding a constant.
        /// </summary>
        public bool IsEmulActualCondition
        {
            get { return (_emulSource & 1) > 0; }
            set
            {
                if (value)
                {
                    _emulSource++;
                }
                else
                {
                    _emulSource--;
                }
                RaisePropertyChanged(nameof(IsEmulActualCondition));
            }
        }

        /// <summary>
        /// Temperature and pressure use bits 8 and 9 (256 and 512), above the low byte that holds
        /// the other eight flags.
        /// </summary>
        public bool IsEmulTemperature
        {
            get { return (_emulSource & 256) > 0; }
            set
            {
                if (value)
                {
                    _emulSource += 256;
                }
                else
                {
                    _emulSource -= 256;
                }
                RaisePropertyChanged(nameof(IsEmulTemperature));
            }
        }

        /// <summary>
        /// Pressure is the highest bit handled here; a mask with all ten flags on is 1023.
        /// </summary>
        public bool IsEmulPressure
        {
            get { return (_emulSource & 512) > 0; }
            set
            {
                if (value)
                {
                    _emulSource += 512;
                }
                else
                {
                    _emulSource -= 512;
                }
                RaisePropertyChanged(nameof(IsEmulPressure));
            }
        }
    }
}
