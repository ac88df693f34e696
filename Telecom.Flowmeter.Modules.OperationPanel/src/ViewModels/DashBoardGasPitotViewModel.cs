/*
 * Backs a gas pitot dashboard by resolving six registers of the first measuring point once, in the
 * constructor, and exposing their unit-converted values as read-only properties. The properties
 * hold no values of their own. Each read goes through UnitsService on a cached RegisterModel, and
 * ModbusService_RegistersRequest raises change notifications so bindings read them again.
 * ModbusService_TickTime copies the device clock into DeviceTime. The command navigates the middle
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
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.OperationPanel.ViewModels
{
    internal class DashBoardGasPitotViewModel : DashBoardBase
    {
        public DashBoardGasPitotViewModel(IUnitsService unitsService,
            IModbus modbusService,
            IDiagnosticDeviceService diagnosticDeviceService,
            ISettingsService settingsService,
            IRegionManager regionManager,
            IEventAggregator eventAggregator,
            ILogger logger)
            : base(unitsService, modbusService, diagnosticDeviceService, settingsService, regionManager, eventAggregator, logger)
        {
            NavigateDiagnosticDeviceCommand = new DelegateCommand(NavigateDiagnosticDeviceExecute);

            // This is the only call to GetRegisters, so the register references stay fixed for the
            // lifetime of this instance.
            GetRegisters();
        }

        private void NavigateDiagnosticDeviceExecute()
        {
            // Both strings must match the region and view names registered for navigation, or the
            // request finds nothing to show.
            RegionManager.RequestNavigate("MainContentMiddleRegion", "DiagnosticDeviceView");
        }

        protected override void ModbusService_TickTime(object sender, DateTime e)
        {
            DeviceTime = e;
        }

        private void GetRegisters()
        {
            // Requires at least one measuring point: with none, FirstOrDefault returns null and
            // the measurePoint.Code access below throws.
            var measurePoint = ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();

            // Each lookup pairs a register code with the first point's code; registers of any
            // other measuring points are never shown here.
            _flowRateVolumeActualR = ModbusService.GetRegisterByCode(RegisterCodeEnum.VolumeFlowActualCondition, measurePoint.Code);

            _flowRateVolumeNormalR = ModbusService.GetRegisterByCode(RegisterCodeEnum.VolumeFlowNormalCondition, measurePoint.Code);

            _flowRateMassR = ModbusService.GetRegisterByCode(RegisterCodeEnum.FlowRateMass, measurePoint.Code);

            _velocityOfGasR = ModbusService.GetRegisterByCode(RegisterCodeEnum.VelocityOfGas, measurePoint.Code);

            _temperatureR = ModbusService.GetRegisterByCode(RegisterCodeEnum.Temperature, measurePoint.Code);

            _differentialPressureR = ModbusService.GetRegisterByCode(RegisterCodeEnum.DifferentialPressure, measurePoint.Code);
        }

        /// <summary>
        /// The request payload is ignored; the handler only notifies the six bound properties so
        /// they re-read the cached registers.
        /// </summary>
        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            RaisePropertyChanged(nameof(FlowRateVolumeActual));
            RaisePropertyChanged(nameof(FlowRateVolumeNormal));
            RaisePropertyChanged(nameof(FlowRateMass));
            RaisePropertyChanged(nameof(VelocityOfGas));
            RaisePropertyChanged(nameof(Temperature));
            RaisePropertyChanged(nameof(DifferentialPressure));
        }

        #region Properties

        DateTime _DeviceTime;
        public DateTime DeviceTime
        {
            get { return _DeviceTime; }
            // SetProperty raises PropertyChanged only when the new time differs from the stored
            // one.
            set { SetProperty(ref this._DeviceTime, value); }
        }

        /// <summary>
        /// Read from settings on each access, with no change notification raised here, so a binding
        /// sees a new setting only when it re-reads.
        /// </summary>
        public bool IsAnimated => SettingsService.IsAnimated;

        RegisterModel _flowRateMassR;
        RegisterModel _flowRateVolumeActualR;
        RegisterModel _flowRateVolumeNormalR;
        RegisterModel _velocityOfGasR;
        RegisterModel _temperatureR;
        RegisterModel _differentialPressureR;

        public DelegateCommand NavigateDiagnosticDeviceCommand { get; }
        /// <summary>
        /// Recomputed on every read, so a binding shows whatever the register held when the last
        /// notification made it re-read.
        /// </summary>
        public double FlowRateVolumeActual => UnitsService.GetUnitsValue(_flowRateVolumeActualR);

        public double FlowRateVolumeNormal => UnitsService.GetUnitsValue(_flowRateVolumeNormalR);

        public double FlowRateMass => UnitsService.GetUnitsValue(_flowRateMassR);

        public double VelocityOfGas => UnitsService.GetUnitsValue(_velocityOfGasR);

        public double Temperature => UnitsService.GetUnitsValue(_temperatureR);

        public double DifferentialPressure => UnitsService.GetUnitsValue(_differentialPressureR);

        #endregion
    }
}
