/*
 * Drives the density converter dashboard. At construction it looks up six registers for the
 * device's first measuring point. Each measurement property calls UnitsService on every read
 * instead of caching a value. A RegistersRequest raises PropertyChanged for all six, so bound
 * controls read them again. TickTime stores DeviceTime, and a command navigates the middle content
 * region to the diagnostic device view.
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
    internal class DashBoardDensityConverterViewModel : DashBoardBase
    {
        #region Properties

        public bool IsAnimated => SettingsService.IsAnimated;

        /// <summary>
        /// Computed on every get, so a value is only as fresh as the register model is when the
        /// binding reads it.
        /// </summary>
        public double Pressure => UnitsService.GetUnitsValue(_pressureRegisterR);
        public double Density => UnitsService.GetUnitsValue(_densityR);
        public double FlowRateMass => UnitsService.GetUnitsValue(_flowRateMassR);
        public double FlowRateVolume => UnitsService.GetUnitsValue(_flowRateVolumeR);
        public double Temperature => UnitsService.GetUnitsValue(_temperatureR);
        /// <summary>
        /// Unlike the measurements, the time is stored. SetProperty raises PropertyChanged only
        /// when the new time differs.
        /// </summary>
        private DateTime _DeviceTime;
        public DateTime DeviceTime
        {
            get { return _DeviceTime; }
            set { SetProperty(ref _DeviceTime, value); }
        }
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

        public DashBoardDensityConverterViewModel(IUnitsService unitsService,
                IModbus modbusService, 
                IDiagnosticDeviceService diagnosticDeviceService, 
                ISettingsService settingsService,
                IRegionManager regionManager,
                IEventAggregator eventAggregator,
                ILogger logger)
            : base(unitsService, modbusService,diagnosticDeviceService, settingsService, regionManager, eventAggregator, logger)
        {
            NavigateDiagnosticDeviceCommand = new DelegateCommand(NavigateDiagnosticDeviceExecute);       
            // Must run before any measurement is read, because each getter passes its register
            // field to GetUnitsValue.
            GetRegisters();
        }
        #endregion

        #region Methods

        protected override void ModbusService_TickTime(object sender, DateTime e)
        {
            DeviceTime = e;
        }

        private void GetRegisters()
        {
            // Only the first measuring point is used. With an empty collection, dic is null and
            // dic.Code throws, so construction fails.
            var dic = ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();
            // Every lookup pairs a register code with this point's Code, so all six fields refer
            // to the same point.
            _pressureRegisterR = ModbusService.GetRegisterByCode(RegisterCodeEnum.Pressure, dic.Code);
            _flowRateMassR = ModbusService.GetRegisterByCode(RegisterCodeEnum.FlowRateMass, dic.Code);
            _flowRateVolumeR = ModbusService.GetRegisterByCode(RegisterCodeEnum.VolumeFlowRate, dic.Code);
            _densityR = ModbusService.GetRegisterByCode(RegisterCodeEnum.Density, dic.Code);
            _temperatureR = ModbusService.GetRegisterByCode(RegisterCodeEnum.Temperature, dic.Code);
            _excitationPowerR = ModbusService.GetRegisterByCode(RegisterCodeEnum.ExcitationPower, dic.Code);
        }

        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {

            // All six names are raised on every poll, changed or not. Each notice makes the
            // binding call the getter, and so GetUnitsValue, again.
            RaisePropertyChanged(nameof(Density));
            RaisePropertyChanged(nameof(FlowRateVolume));
            RaisePropertyChanged(nameof(Temperature));
            RaisePropertyChanged(nameof(Pressure));
            RaisePropertyChanged(nameof(FlowRateMass));
            RaisePropertyChanged(nameof(ExcitationPower));

        }

        private void NavigateDiagnosticDeviceExecute()
        {
            // Targets the view by its registered name in the middle content region.
            RegionManager.RequestNavigate("MainContentMiddleRegion", "DiagnosticDeviceView");
        }


        #endregion
    }
}
