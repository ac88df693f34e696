/*
 * Feeds a scheme view with temperature, pressure, speed of sound, gas velocity, actual volumetric
 * flow, device time and a performance value from Modbus registers of the first measuring point.
 * The constructor looks up the registers before anything reads them, then builds Charts and
 * Device, then the standalone temperature, pressure and time parameters. The three chart
 * parameters exist only inside Charts.SchemeParameters, so the poll and units handlers update
 * those instances in place. Each poll queues a refresh of every value on the UI dispatcher, while
 * a units change only swaps captions.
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
    internal class SchemeUZS1MViewModel : SchemeBase
    {
        #region Поля

        private SchemeParameter<double?> _Temperature;
        private SchemeParameter<double?> _Pressure;
        /// <summary>
        /// These three have no public property. The view reaches them only through
        /// Charts.SchemeParameters, which holds these same instances.
        /// </summary>
        private SchemeParameter<double?> _velocityOfSound;
        private SchemeParameter<double?> _velocityOfGas;
        private SchemeParameter<double?> _volumetricFlowActualCondition;
        private SchemeParameter<DateTime?> _DeviceTime;
        private SchemeDevice _Device;
        private SchemeChart _Charts;

        /// <summary>
        /// Register handles cached once by GetRegisters. Every poll passes these same instances to
        /// GetUnitsValue instead of looking the registers up again.
        /// </summary>
        private RegisterModel _performanceRegister;
        private RegisterModel _avgSpeedOfSoundRegister;
        private RegisterModel _avgSpeedOfGasRegister;
        private RegisterModel _pressureRegister;
        private RegisterModel _temperatureRegister;
        private RegisterModel _flowRateVolumeActualRegister;

        #endregion

        #region Конструкторы

        public SchemeUZS1MViewModel(IUnityContainer container) : base(container)
        {
            // Must run before the initializers, since each one reads a register field. Charts
            // dereferences _performanceRegister directly, so a null register throws here.
            GetRegisters();

            // Speed of sound is ShowOnGraph, while gas velocity and flow are ShowInGrid. Both
            // speeds share SpeedCaption, so a units change gives them the same caption.
            _velocityOfSound = new SchemeParameter<double?>
            {
                ChartMode = ChartModeEnum.ShowOnGraph,
                Name = Resources.SpeedOfSound,
                Value = UnitsService.GetUnitsValue(_avgSpeedOfSoundRegister),
                Units = UnitsService.Captions.SpeedCaption.Caption,
            };

            _velocityOfGas = new SchemeParameter<double?>
            {
                ChartMode = ChartModeEnum.ShowInGrid,
                Name = Resources.VelocityOfGas,
                Value = UnitsService.GetUnitsValue(_avgSpeedOfGasRegister),
                Units = UnitsService.Captions.SpeedCaption.Caption,
            };

            _volumetricFlowActualCondition = new SchemeParameter<double?>
            {
                ChartMode = ChartModeEnum.ShowInGrid,
                Name = Resources.ConsumptionWC,
                Value = UnitsService.GetUnitsValue(_flowRateVolumeActualRegister),
                Units = UnitsService.Captions.FlowRateVolumeCaption.Caption,
            };

            // The collection references the field objects themselves, so later Value and Units
            // assignments show up in the chart without rebuilding it. The performance register is
            // converted to ushort here and again on each poll.
            Charts = new SchemeChart()
            {
                Performance = new ChartPerformanceParameter(_performanceRegister.Value.Convert<ushort>()),
                SchemeParameters = new ObservableCollection<SchemeParameter<double?>>
                {
                    _velocityOfSound,
                    _velocityOfGas,
                    _volumetricFlowActualCondition
                },
            };
            // Name and serial number are read once from the connected device, and nothing in this
            // class updates Device afterwards.
            Device = new SchemeDevice()
            {
                DeviceName = ModbusService.ConnectedDevice.Device.Name,
                Diagnostic = "Ok",
                SerialNumber = ModbusService.ConnectedDevice.Device.DisplaySerialNumber
            };

            // Temperature and pressure leave ChartMode at its default and are not added to Charts.
            // The view reads them through their own properties.
            Temperature = new SchemeParameter<double?>
            {
                Name = Resources.Temperature,
                Value = UnitsService.GetUnitsValue(_temperatureRegister),
                Units = UnitsService.Captions.TemperatureCaption.Caption,
            };

            Pressure = new SchemeParameter<double?>
            {
                Name = Resources.Pressure,
                Value = UnitsService.GetUnitsValue(_pressureRegister),
                Units = UnitsService.Captions.PressureCaption.Caption,
            };

            // Seeded from DiagnosticDeviceService here and refreshed from the same source on every
            // poll. It has no Units, so the units handler skips it.
            DeviceTime = new SchemeParameter<DateTime?>()
            {
                Name = Resources.MeterTime,
                Value = DiagnosticDeviceService.DeviceTime
            };
        }

        #endregion

        #region Деструктор

        ~SchemeUZS1MViewModel()
        {
            DeviceTime = null;
            Pressure = null;
            Temperature = null;
            Device = null;
            Charts = null;

            _velocityOfSound = null;
            _velocityOfGas = null;
            _volumetricFlowActualCondition = null;

            _performanceRegister = null;
            _avgSpeedOfSoundRegister = null;
            _avgSpeedOfGasRegister = null;
            _pressureRegister = null;
            _temperatureRegister = null;
            _flowRateVolumeActualRegister = null;
        }

        #endregion

        #region Методы

        /// <summary>
        /// Only the unit captions are re-read here; numeric values follow the
        /// new units on the next poll, when GetUnitsValue is called again.
        /// </summary>
        protected override void UnitsService_UnitsChanged(object sender, System.EventArgs e)
        {
            Temperature.Units = UnitsService.Captions.TemperatureCaption.Caption;
            Pressure.Units = UnitsService.Captions.PressureCaption.Caption;
            _velocityOfSound.Units = UnitsService.Captions.SpeedCaption.Caption;
            _velocityOfGas.Units = UnitsService.Captions.SpeedCaption.Caption;
            _volumetricFlowActualCondition.Units = UnitsService.Captions.FlowRateVolumeCaption.Caption;
        }

        private void GetRegisters()
        {
            // Only the first measuring point is used. If the list is empty, FirstOrDefault yields
            // null and each Code read below throws, so construction needs at least one point.
            IMeasurePoint measurePoint = ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();

            _performanceRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.ModbusPerformance, measurePoint.Code);
            _avgSpeedOfSoundRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.AvgSpeedOfSound, measurePoint.Code);
            _avgSpeedOfGasRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.AvgSpeedOfGas, measurePoint.Code);
            _temperatureRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.M4AirTemperature, measurePoint.Code);
            _pressureRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.M4PressureValue, measurePoint.Code);
            _flowRateVolumeActualRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.M4FlowRateVolumeActual, measurePoint.Code);
        }

        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            // Updates are queued on the UI dispatcher so bound values change on its thread.
            // InvokeAsync returns without waiting, so the values change after this handler has
            // returned.
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                Temperature.Value = UnitsService.GetUnitsValue(_temperatureRegister);
                Pressure.Value = UnitsService.GetUnitsValue(_pressureRegister);
                DeviceTime.Value = DiagnosticDeviceService.DeviceTime;

                _velocityOfSound.Value = UnitsService.GetUnitsValue(_avgSpeedOfSoundRegister);
                _velocityOfGas.Value = UnitsService.GetUnitsValue(_avgSpeedOfGasRegister);
                _volumetricFlowActualCondition.Value = UnitsService.GetUnitsValue(_flowRateVolumeActualRegister);

                // SetValue changes the existing ChartPerformanceParameter instead of assigning a
                // new Charts.Performance, so the same object stays in place.
                Charts.Performance.SetValue(_performanceRegister.Value.Convert<ushort>());
            });
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Each setter goes through SetProperty, so assigning a whole new parameter object raises a
        /// change notification for the view.
        /// </summary>
        public SchemeParameter<DateTime?> DeviceTime
        {
            get => _DeviceTime;
            set => SetProperty(ref _DeviceTime, value);
        }

        public SchemeParameter<double?> Temperature
        {
            get => _Temperature;
            set => SetProperty(ref _Temperature, value);
        }

        public SchemeChart Charts
        {
            get => _Charts;
            set => SetProperty(ref _Charts, value);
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


        #endregion
    }
}
