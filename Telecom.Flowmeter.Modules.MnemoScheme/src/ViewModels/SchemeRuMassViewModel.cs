/*
 * Feeds a scheme view with mass flow, actual volumetric flow, excitation current, pressure, device
 * time and a performance value for the first measuring point. The constructor looks up the
 * registers first and then builds the parameters. The three chart parameters are reached only
 * through Charts.SchemeParameters, so both handlers change those instances in place. Each poll
 * refreshes device time, the two flow values and the performance value on the UI dispatcher. A
 * units change re-reads the pressure and flow captions.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

using Telecom.Flowmeter.Common.Extensions;

using Telecom.Flowmeter.Design.Enums;
using Telecom.Flowmeter.Design.Models.Scheme;
using Telecom.Flowmeter.Modules.MnemoScheme.Properties;

using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;

using Unity;

namespace Telecom.Flowmeter.Modules.MnemoScheme.ViewModels
{
    internal class SchemeRuMassViewModel : SchemeBase
    {
        #region Поля

        private SchemeParameter<double?> _Pressure;
        /// <summary>
        /// These three have no public property. The view sees them only as entries of
        /// Charts.SchemeParameters, which holds these same instances.
        /// </summary>
        private SchemeParameter<double?> _volumetricFlowActualCondition;
        private SchemeParameter<double?> _flowRateMass;
        private SchemeParameter<double?> _driveCoilCurrent;
        private SchemeParameter<DateTime?> _DeviceTime;
        private SchemeDevice _Device;
        private SchemeChart _Charts;

        /// <summary>
        /// Register handles cached by GetRegisters for the first measuring point. The poll handler
        /// hands the flow and performance registers back to GetUnitsValue and Convert on each
        /// request.
        /// </summary>
        private RegisterModel _pressureRegister;
        private RegisterModel _performanceRegister;
        private RegisterModel _flowRateVolumeActualRegister;
        private RegisterModel _flowRateMassRegister;
        private RegisterModel _driveCoilCurrentRegister;

        #endregion

        #region Конструкторы

        public SchemeRuMassViewModel(IUnityContainer container) : base(container)
        {
            // Must precede the initializers, which read the register fields. Charts dereferences
            // _performanceRegister directly, so a missing register throws here.
            GetRegisters();
            
            // Excitation current is shown on the graph, as is mass flow, while actual volumetric
            // flow is marked ShowInGrid.
            _driveCoilCurrent = new SchemeParameter<double?>()
            {
                ChartMode = ChartModeEnum.ShowOnGraph,
                Name = Resources.ExcitationCurrent,
                Value = 15 / 1000d,
                Units = UnitsService.Captions.AmperageCaption.Caption,
            };

            _flowRateMass = new SchemeParameter<double?>()
            {
                ChartMode = ChartModeEnum.ShowOnGraph,
                Name = Resources.MassFlow,
                Value = UnitsService.GetUnitsValue(_flowRateMassRegister),
                Units = UnitsService.Captions.FlowRateMassCaption.Caption,
            };

            _volumetricFlowActualCondition = new SchemeParameter<double?>
            {
                ChartMode = ChartModeEnum.ShowInGrid,
                Name = Resources.ConsumptionWC,
                Value = UnitsService.GetUnitsValue(_flowRateVolumeActualRegister),
                Units = UnitsService.Captions.FlowRateVolumeCaption.Caption,
            };

            // The collection holds the same objects as the fields, so field updates reach the
            // chart without rebuilding it. The entries keep the order listed here.
            Charts = new SchemeChart()
            {
                Performance = new ChartPerformanceParameter(_performanceRegister.Value.Convert<ushort>()),
                SchemeParameters = new ObservableCollection<SchemeParameter<double?>>
                {
                    _volumetricFlowActualCondition,
                    _flowRateMass,
                    _driveCoilCurrent
                },
            };

            // Name and serial number are read once from the connected device, and nothing in this
            // class refreshes Device later.
            Device = new SchemeDevice()
            {
                DeviceName = ModbusService.ConnectedDevice.Device.Name,
                Diagnostic = "Ok",
                SerialNumber = ModbusService.ConnectedDevice.Device.DisplaySerialNumber
            };

            // Seeded here and refreshed from DiagnosticDeviceService on every poll. It has no
            // Units, so the units handler leaves it alone.
            DeviceTime = new SchemeParameter<DateTime?>()
            {
                Name = Resources.MeterTime,
                Value = DiagnosticDeviceService.DeviceTime
            };

            // Pressure leaves ChartMode at its default and is not put into Charts. The view
            // reaches it through the Pressure property.
            Pressure = new SchemeParameter<double?>()
            {
                Name = Resources.Pressure,
                Value = 2,
                Units = UnitsService.Captions.PressureCaption.Caption,
            };
        }

        #endregion

        #region Деструктор

        ~SchemeRuMassViewModel()
        {
            DeviceTime = null;
            Device = null;
            Pressure = null;
            Charts = null;

            _driveCoilCurrent = null;
            _volumetricFlowActualCondition = null;
            _flowRateMass = null;
            _driveCoilCurrentRegister = null;
            _pressureRegister = null;
            _flowRateMassRegister = null;
            _flowRateVolumeActualRegister = null;
            _performanceRegister = null;
        }

        #endregion

        #region Методы

        private void GetRegisters()
        {
            // Only the first measuring point is used. With an empty list FirstOrDefault yields
            // null and the Code reads below throw, so construction needs at least one point.
            IMeasurePoint measurePoint = ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();

            _driveCoilCurrentRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.M1DrivingCoilCurrent, measurePoint.Code);
            _flowRateMassRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.M1FlowRateMass, measurePoint.Code);
            _flowRateVolumeActualRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.M4FlowRateVolumeActual, measurePoint.Code);
            _performanceRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.ModbusPerformance, measurePoint.Code);
            _pressureRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.M4PressureValue, measurePoint.Code);
        }

        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            // Updates are queued on the UI dispatcher so bound values change on its thread.
            // InvokeAsync does not wait, so they land after this handler returns.
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                DeviceTime.Value = DiagnosticDeviceService.DeviceTime;

                _volumetricFlowActualCondition.Value = UnitsService.GetUnitsValue(_flowRateVolumeActualRegister);
                _flowRateMass.Value = UnitsService.GetUnitsValue(_flowRateMassRegister);

                Charts.Performance.SetValue(_performanceRegister.Value.Convert<float>());
            });
        }

        /// <summary>
        /// The pressure and flow captions are re-read on a units change; flow values pick up the new
        /// units on the next poll, when GetUnitsValue is called again.
        /// </summary>
        protected override void UnitsService_UnitsChanged(object sender, System.EventArgs e)
        {
            Pressure.Units = UnitsService.Captions.PressureCaption.Caption;
            _flowRateMass.Units = UnitsService.Captions.FlowRateMassCaption.Caption;
            _volumetricFlowActualCondition.Units = UnitsService.Captions.FlowRateVolumeCaption.Caption;
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Each setter goes through SetProperty, so assigning a whole new object raises a change
        /// notification for the view.
        /// </summary>
        public SchemeParameter<DateTime?> DeviceTime
        {
            get => _DeviceTime;
            set => SetProperty(ref _DeviceTime, value);
        }

        public SchemeDevice Device
        {
            get => _Device;
            set => SetProperty(ref _Device, value);
        }

        public SchemeParameter<double?> Pressure
        {
            get => _Pressure;
            set => SetProperty(ref _Pressure, value);
        }

        public SchemeChart Charts
        {
            get => _Charts;
            set => SetProperty(ref _Charts, value);
        }

        #endregion
    }
}
