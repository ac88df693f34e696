/*
 * Drives the gas ultrasonic dashboard. At construction it looks up seven registers for the
 * device's first measuring point. On each RegistersRequest it reads them through UnitsService and
 * stores the results in backing fields, so the properties hold the last polled values instead of
 * reading registers on demand. TickTime updates DeviceTime, and a command navigates the middle
 * content region to the diagnostic device view.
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
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.OperationPanel.ViewModels
{
    internal class DashBoardGasUltraSonicViewModel : DashBoardBase
    {
        #region Properties

        /// <summary>
        /// Passed through from the settings on every read.
        /// </summary>
        public bool IsAnimated => SettingsService.IsAnimated;
        #region DelegateCommand
        public DelegateCommand NavigateDiagnosticDeviceCommand { get; }
        #endregion

        private DateTime _DeviceTime;
        public DateTime DeviceTime
        { get { return _DeviceTime; } set { SetProperty(ref _DeviceTime, value); } }

        /// <summary>
        /// Each measurement is set through SetProperty, which notifies only on change. A
        /// temperature polled as 21.4 twice raises one notice, not two.
        /// </summary>
        private double _AvgVelocitySound;
        public double AvgVelocitySound
        { get { return _AvgVelocitySound; } set { SetProperty(ref _AvgVelocitySound, value); } }

        private double _AvgVelocityGas;

        public double AvgVelocityGas
        { get { return _AvgVelocityGas; } set { SetProperty(ref _AvgVelocityGas, value); } }

        private double _FlowRateVolumeActual;

        public double FlowRateVolumeActual
        { get { return _FlowRateVolumeActual; } set { SetProperty(ref _FlowRateVolumeActual, value); } }

        private double _FlowRateVolumeNormal;
        public double FlowRateVolumeNormal
        { get { return _FlowRateVolumeNormal; } set { SetProperty(ref _FlowRateVolumeNormal, value); } }


        private double _Temperature;

        public double Temperature
        { get { return _Temperature; } set { SetProperty(ref _Temperature, value); } }
        private double _Pressure;
        public double Pressure
        { get { return _Pressure; } set { SetProperty(ref _Pressure, value); } }
        private double _Performance;
        public double Performance
        { get { return _Performance; } set { SetProperty(ref _Performance, value); } }
        /// <summary>
        /// Found once in GetRegisters and reused on every poll.
        /// </summary>
        private RegisterModel _temperatureRegister;
        private RegisterModel _pressureRegister;
        private RegisterModel _performanceRegister;
        private RegisterModel _flowRateVolumeActualRegister;
        private RegisterModel _flowRateVolumeNormalRegister;
        private RegisterModel _avgVelocityGasRegister;
        private RegisterModel _avgVelocitySoundRegister;

        #endregion

        #region Ctor

        public DashBoardGasUltraSonicViewModel(IUnitsService unitsService,
                  IModbus modbusService,
            IDiagnosticDeviceService diagnosticDeviceService,
            ISettingsService settingsService,
            IRegionManager regionManager,
            IEventAggregator eventAggregator,
                  ILogger logger)
          : base(unitsService, modbusService,diagnosticDeviceService, settingsService,regionManager, eventAggregator, logger)
        {

            NavigateDiagnosticDeviceCommand = new DelegateCommand(NavigateDiagnosticDeviceExecute);
            // Runs after the base constructor has already attached the polling handlers.
            GetRegisters();

        }
        #endregion


        #region Methods




        private void NavigateDiagnosticDeviceExecute()
        {
            // Uses the same region and view names as the other dashboards.
            RegionManager.RequestNavigate("MainContentMiddleRegion", "DiagnosticDeviceView");


        }




        #endregion


        protected override void ModbusService_TickTime(object sender, DateTime e)
        {
            // The notice is skipped when a tick carries the same time as the stored one.
            DeviceTime = e;
        }

        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            // Values are read on the polling event and stored. The order of these assignments is
            // the order in which their change notices fire.
            Temperature = UnitsService.GetUnitsValue(_temperatureRegister);
            Pressure = UnitsService.GetUnitsValue(_pressureRegister);
            FlowRateVolumeActual = UnitsService.GetUnitsValue(_flowRateVolumeActualRegister);
            FlowRateVolumeNormal = UnitsService.GetUnitsValue(_flowRateVolumeNormalRegister);
            AvgVelocityGas = UnitsService.GetUnitsValue(_avgVelocityGasRegister);
            AvgVelocitySound = UnitsService.GetUnitsValue(_avgVelocitySoundRegister);
            // Assigned last, so a handler reacting to Performance sees the other six values
            // already updated.
            Performance = UnitsService.GetUnitsValue(_performanceRegister);
        }

        private void GetRegisters()
        {
            // Only the first measuring point is used. If there is none, dic is null and dic.Code
            // throws during construction.
            var dic = ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();
            _performanceRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.Performance, dic.Code);
            _temperatureRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.Temperature, dic.Code);
            _pressureRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.Pressure, dic.Code);
            // VolumeFlowActualCondition gives the volume flow at line conditions, stored as FlowRateVolumeActual.
            _flowRateVolumeActualRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.VolumeFlowActualCondition, dic.Code);
            // Plain VolumeFlowRate is the one stored as FlowRateVolumeNormal.
            _flowRateVolumeNormalRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.VolumeFlowRate, dic.Code);
            // The averages shown come straight from these two registers; nothing here computes an
            // average.
            _avgVelocityGasRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.VelocityOfGas, dic.Code);
            _avgVelocitySoundRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.SpeedOfSound, dic.Code);

        }
    }
}
