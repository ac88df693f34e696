/*
 * Backs a liquid ultrasonic dashboard by resolving seven registers of the first measuring point in
 * the constructor and exposing them as read-only properties. Six properties pass their register
 * through UnitsService. Performance instead converts the raw register value to a ushort and falls
 * back to 0 on failure. ModbusService_RegistersRequest raises change notifications for all seven,
 * so bindings re-read them. ModbusService_TickTime keeps DeviceTime current, and the command
 * navigates to the diagnostic device view.
 */
using NLog;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using System;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.DiagnosticDevice;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.OperationPanel.ViewModels
{
    internal class DashBoardLiquidUltraSonicViewModel : DashBoardBase
    {
        public DashBoardLiquidUltraSonicViewModel(IUnitsService unitsService,
            IModbus modbusService,
            IDiagnosticDeviceService diagnosticDeviceService,
            ISettingsService settingsService,
            IRegionManager regionManager,
            IEventAggregator eventAggregator,
            ILogger logger) :
            base(unitsService, modbusService, diagnosticDeviceService, settingsService, regionManager, eventAggregator, logger)
        {
            NavigateDiagnosticDeviceCommand = new DelegateCommand(NavigateDiagnosticDeviceExecute);

            // Registers are resolved only here, so the properties keep reading the same
            // RegisterModel instances for the life of this view model.
            GetRegisters();
        }

        protected override void ModbusService_TickTime(object sender, DateTime e)
        {
            DeviceTime = e;
        }

        /// <summary>
        /// The payload is not inspected; each notification simply makes bindings pull fresh values
        /// from the cached registers.
        /// </summary>
        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            RaisePropertyChanged(nameof(Temperature));
            RaisePropertyChanged(nameof(AvgSpeedOfGas));
            RaisePropertyChanged(nameof(AvgSpeedOfSound));
            RaisePropertyChanged(nameof(FlowRateVolume));
            RaisePropertyChanged(nameof(FlowRateMass));
            RaisePropertyChanged(nameof(Pressure));
            RaisePropertyChanged(nameof(Performance));
        }

        private void GetRegisters()
        {
            // At least one measuring point is required: if the list is empty, measurePoint is null
            // and the first Code access throws.
            var measurePoint = ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();

            _temperatureRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.Temperature, measurePoint.Code);

            // The average gas speed shown on this dashboard comes from the VelocityOfGas register.
            _avgSpeedOfGasRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.VelocityOfGas, measurePoint.Code);

            _avgSpeedOfSoundRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.SpeedOfSound, measurePoint.Code);

            _pressureRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.Pressure, measurePoint.Code);

            // FlowRateVolume is read from the actual-condition volume flow register; no
            // normal-condition register is resolved for this device.
            _flowRateVolumeRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.VolumeFlowActualCondition, measurePoint.Code);

            _flowRateMassRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.FlowRateMass, measurePoint.Code);

            _performanceRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.Performance, measurePoint.Code);
        }

        #region Properities
        DateTime _DeviceTime;
        public DateTime DeviceTime
        {
            get { return _DeviceTime; }
            set { SetProperty(ref this._DeviceTime, value); }
        }

        public bool IsAnimated => SettingsService.IsAnimated;

        RegisterModel _temperatureRegister;
        RegisterModel _avgSpeedOfGasRegister;
        RegisterModel _avgSpeedOfSoundRegister;
        RegisterModel _flowRateVolumeRegister;
        RegisterModel _flowRateMassRegister;
        RegisterModel _pressureRegister;
        RegisterModel _performanceRegister;

        public double Temperature => UnitsService.GetUnitsValue(_temperatureRegister);

        public double AvgSpeedOfGas => UnitsService.GetUnitsValue(_avgSpeedOfGasRegister);

        public double AvgSpeedOfSound => UnitsService.GetUnitsValue(_avgSpeedOfSoundRegister);

        public double Pressure => UnitsService.GetUnitsValue(_pressureRegister);

        /// <summary>
        /// Unlike the other values, Performance skips UnitsService and reports the raw register
        /// contents as an unscaled ushort.
        /// </summary>
        public double Performance
        {
            get
            {
                try
                {
                    // A null register or a value that fails the ushort conversion throws here, and
                    // the catch turns that into 0.
                    return _performanceRegister.Value.Convert<ushort>();
                }
                catch (Exception)
                {
                    // A display of 0 can therefore mean either a real zero or a failed read.
                    return 0;
                }
            }
        }

        public double FlowRateVolume => UnitsService.GetUnitsValue(_flowRateVolumeRegister);

        public double FlowRateMass => UnitsService.GetUnitsValue(_flowRateMassRegister);
        #endregion

        #region Commands
        /// <summary>
        /// Created once in the constructor and has no CanExecute condition, so it is always
        /// enabled.
        /// </summary>
        public DelegateCommand NavigateDiagnosticDeviceCommand { get; }

        private void NavigateDiagnosticDeviceExecute()
        {
            RegionManager.RequestNavigate("MainContentMiddleRegion", "DiagnosticDeviceView");
        }
        #endregion
    }
}
