/*
 * Drives the liquid Coriolis dashboard in the same way as the density converter one. The same six
 * register codes are looked up for the first measuring point at construction. Each measurement
 * property reads its register through UnitsService on every get. A RegistersRequest raises
 * PropertyChanged for all six, so bindings refresh. TickTime stores the device time, and a command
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
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Settings;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.OperationPanel.ViewModels
{
    internal class DashBoardLiquidCoriolisViewModel : DashBoardBase
    {
        #region Properties
        /// <summary>
        /// Read from the settings each time; no change notice is raised for it here.
        /// </summary>
        public bool IsAnimated => SettingsService.IsAnimated;

        /// <summary>
        /// Nothing is cached: every read calls GetUnitsValue with the stored register model.
        /// </summary>
        public double Pressure => UnitsService.GetUnitsValue(_pressureRegisterR);
        public double Density => UnitsService.GetUnitsValue(_densityR);
        public double FlowRateMass => UnitsService.GetUnitsValue(_flowRateMassR);
        public double FlowRateVolume => UnitsService.GetUnitsValue(_flowRateVolumeR);
        public double Temperature => UnitsService.GetUnitsValue(_temperatureR);
        private DateTime _DeviceTime;
        public DateTime DeviceTime
        { get { return _DeviceTime; } set { SetProperty(ref _DeviceTime, value); } }
        public DelegateCommand NavigateDiagnosticDeviceCommand { get; }

        private RegisterModel _flowRateMassR;
        private RegisterModel _flowRateVolumeR;
        private RegisterModel _densityR;
        private RegisterModel _temperatureR;
        public double ExcitationPower => UnitsService.GetUnitsValue(_excitationPowerR);
        private RegisterModel _excitationPowerR;

        private RegisterModel _pressureRegisterR;
   
        #endregion


        #region Ctor
        public DashBoardLiquidCoriolisViewModel(IUnitsService unitsService,
             IModbus modbusService, 
             IDiagnosticDeviceService diagnosticDeviceService,
             ISettingsService settingsService,
             IRegionManager regionManager,
             IEventAggregator eventAggregator,
             ILogger logger)
            : base(unitsService, modbusService,diagnosticDeviceService, settingsService, regionManager, eventAggregator, logger)
        {

 
            NavigateDiagnosticDeviceCommand = new DelegateCommand(NavigateDiagnosticDeviceExecute);
            // Fills the fields the getters depend on; by now the base constructor has already
            // attached the polling handlers.
            GetRegisters();
        }


        #endregion
       



        #region Methods

        protected override void ModbusService_TickTime(object sender, DateTime e)
        {
            // SetProperty skips the notice when the time is unchanged.
            DeviceTime = e;
        }

        private void GetRegisters()
        {
            // Only the first measuring point counts. An empty collection leaves dic null, and
            // dic.Code throws.
            var dic = ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();
            // Each lookup uses this point's Code, so all six registers belong to one measuring
            // point.
            _pressureRegisterR = ModbusService.GetRegisterByCode(RegisterCodeEnum.Pressure, dic.Code);
            _flowRateMassR = ModbusService.GetRegisterByCode(RegisterCodeEnum.FlowRateMass, dic.Code);
            // The VolumeFlowRate register is the one bound to FlowRateVolume.
            _flowRateVolumeR = ModbusService.GetRegisterByCode(RegisterCodeEnum.VolumeFlowRate, dic.Code);
            _densityR = ModbusService.GetRegisterByCode(RegisterCodeEnum.Density, dic.Code);
            _temperatureR = ModbusService.GetRegisterByCode(RegisterCodeEnum.Temperature, dic.Code);
            _excitationPowerR = ModbusService.GetRegisterByCode(RegisterCodeEnum.ExcitationPower, dic.Code);


        }


        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {

            // Raised on every poll, changed or not. The bindings' re-reads then make six
            // GetUnitsValue calls per poll.
            RaisePropertyChanged(nameof(Density));
            RaisePropertyChanged(nameof(FlowRateVolume));
            RaisePropertyChanged(nameof(Temperature));
            RaisePropertyChanged(nameof(Pressure));
            RaisePropertyChanged(nameof(FlowRateMass));
            RaisePropertyChanged(nameof(ExcitationPower));

        }

        private void NavigateDiagnosticDeviceExecute()
        {
            // Uses the same region and view names as the density converter and gas ultrasonic
            // dashboards.
            RegionManager.RequestNavigate("MainContentMiddleRegion", "DiagnosticDeviceView");
        }



        #endregion
    }
}
