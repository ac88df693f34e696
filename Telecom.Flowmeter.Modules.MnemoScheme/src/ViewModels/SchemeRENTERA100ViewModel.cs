/*
 * Builds a live scheme screen for the connected device from six registers of its first measuring
 * point plus the device clock. The constructor looks the registers up once, then wraps their
 * unit-converted values into bindable parameters, a chart group and a device header. After that,
 * two overridden handlers change only those same objects. The units handler rewrites their
 * captions, and the poll handler re-reads every register into their Value on the dispatcher.
 * Because nothing is replaced after construction, whatever the view bound to at start is what
 * later receives new values.
 */
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Design.Enums;
using Telecom.Flowmeter.Design.Models.Scheme;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Models;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using Unity;
using Prism.Mvvm;
using Telecom.Flowmeter.Modules.MnemoScheme.Properties;

namespace Telecom.Flowmeter.Modules.MnemoScheme.ViewModels
{
    /// <summary>
    /// Scheme for RENTERA100: reads registers of the first measuring point and refreshes the displayed
    /// values after each device poll.
    /// </summary>
    class SchemeRENTERA100ViewModel : SchemeBase
    {
        /// <summary>
        /// Temperature and Pressure are shown as standalone readouts with a name, value and units,
        /// and unlike the three speed and flow parameters they get no ChartMode.
        /// </summary>
        SchemeParameter<double?> _Temperature;
        public SchemeParameter<double?> Temperature
        {
            get { return _Temperature; }
            set { SetProperty(ref _Temperature, value); }
        }

        SchemeParameter<double?> _Pressure;
        public SchemeParameter<double?> Pressure
        {
            get { return _Pressure; }
            set { SetProperty(ref _Pressure, value); }
        }

        /// <summary>
        /// These are the same instances placed in Charts.SchemeParameters, so assigning their Value
        /// in the poll handler changes the chart entries directly.
        /// </summary>
        SchemeParameter<double?> _velocityOfSound;
        SchemeParameter<double?> _velocityOfGas;
        SchemeParameter<double?> _volumetricFlowActualCondition;

        /// <summary>
        /// Device time comes from DiagnosticDeviceService rather than from a register, so it has no
        /// Units and is not touched by the units handler.
        /// </summary>
        SchemeParameter<DateTime?> _DeviceTime;
        public SchemeParameter<DateTime?> DeviceTime
        {
            get { return _DeviceTime; }
            set { SetProperty(ref _DeviceTime, value); }
        }

        SchemeDevice _Device;
        public SchemeDevice Device
        {
            get { return _Device; }
            set { SetProperty(ref _Device, value); }
        }

        SchemeChart _Charts;
        public SchemeChart Charts
        {
            get { return _Charts; }
            set { SetProperty(ref _Charts, value); }
        }

        /// <summary>
        /// Assigned once in GetRegisters. Both handlers read these same objects on every call
        /// instead of looking the registers up again.
        /// </summary>
        RegisterModel _performanceRegister;
        RegisterModel _avgSpeedOfSoundRegister;
        RegisterModel _avgSpeedOfGasRegister;
        RegisterModel _pressureRegister;
        RegisterModel _temperatureRegister;
        RegisterModel _flowRateVolumeActualRegister;

        public SchemeRENTERA100ViewModel(IUnityContainer container) : base(container)
        {
            // Must run first: every parameter below reads a register that GetRegisters assigns.
            GetRegisters();


            // Sound speed, gas speed and actual volume flow sit only in the chart collection, so
            // they are fields rather than bindable properties.
            _velocityOfSound = new SchemeParameter<double?>
            {
                ChartMode = ChartModeEnum.Free,
                Name = Resources.SpeedOfSound,
                Value = UnitsService.GetUnitsValue(_avgSpeedOfSoundRegister),
                Units = UnitsService.Captions.SpeedCaption.Caption
            };

            // Gas speed and actual volume flow use MinToMax, while sound speed uses Free, so the
            // three chart entries are not scaled the same way.
            _velocityOfGas = new SchemeParameter<double?>
            {
                ChartMode = ChartModeEnum.MinToMax,
                Name = Resources.VelocityOfGas,
                Value = UnitsService.GetUnitsValue(_avgSpeedOfGasRegister),
                Units = UnitsService.Captions.SpeedCaption.Caption
            };

            _volumetricFlowActualCondition = new SchemeParameter<double?>
            {
                ChartMode = ChartModeEnum.MinToMax,
                Name = Resources.ConsumptionWC,
                Value = UnitsService.GetUnitsValue(_flowRateVolumeActualRegister),
                Units = UnitsService.Captions.FlowRateVolumeCaption.Caption
            };

            // The performance value comes from the DIAG_FlowRate register converted to ushort, and
            // the poll handler applies the same conversion before calling SetValue on this object.
            Charts = new SchemeChart
            {
                Performance = new ChartPerformanceParameter(_performanceRegister.Value.Convert<ushort>()),
                SchemeParameters = new ObservableCollection<SchemeParameter<double?>>
                {
                    _velocityOfSound,
                    _velocityOfGas,
                    _volumetricFlowActualCondition
                }
            };

            // Name and serial number are read once from the connected device, and Diagnostic is
            // the fixed text "Ok". Nothing in this class updates any of them afterwards.
            Device = new SchemeDevice
            {
                DeviceName = ModbusService.ConnectedDevice.Device.Name,
                Diagnostic = "Ok",
                SerialNumber = ModbusService.ConnectedDevice.Device.DisplaySerialNumber,
            };

            Temperature = new SchemeParameter<double?>
            {
                Name = Resources.Temperature,
                Value = UnitsService.GetUnitsValue(_temperatureRegister),
                Units = UnitsService.Captions.TemperatureCaption.Caption
            };

            Pressure = new SchemeParameter<double?>
            {
                Name = Resources.Pressure,
                Value = UnitsService.GetUnitsValue(_pressureRegister),
                Units = UnitsService.Captions.PressureCaption.Caption
            };

            // This is only the starting value. The poll handler copies
            // DiagnosticDeviceService.DeviceTime into the same object on each request.
            DeviceTime = new SchemeParameter<DateTime?>
            {
                Name = Resources.MeterTime,
                Value = DiagnosticDeviceService.DeviceTime
            };
        }

        /// <summary>
        /// Each property and field of this class is set to null, and the properties go through
        /// their setters, so SetProperty runs for them as it does for any assignment.
        /// </summary>
        ~SchemeRENTERA100ViewModel()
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

        /// <summary>
        /// Temperature, pressure, speed and flow captions follow unit changes.
        /// </summary>
        protected override void UnitsService_UnitsChanged(object sender, EventArgs e)
        {
            // Only captions change here. Each Value keeps its earlier number until the poll
            // handler assigns it again with GetUnitsValue.
            Temperature.Units = UnitsService.Captions.TemperatureCaption.Caption;
            Pressure.Units = UnitsService.Captions.PressureCaption.Caption;
            // Sound speed and gas speed share the speed caption, so both change together when that
            // unit changes.
            _velocityOfSound.Units = UnitsService.Captions.SpeedCaption.Caption;
            _velocityOfGas.Units = UnitsService.Captions.SpeedCaption.Caption;
            _volumetricFlowActualCondition.Units = UnitsService.Captions.FlowRateVolumeCaption.Caption;
        }

        /// <summary>
        /// Get required registers
        /// </summary>
        void GetRegisters()
        {
            // Первая точка измерений
            var mp = ModbusService.DeviceProperties.MeasuringPoints.FirstOrDefault();
            // mp is null when there are no measuring points, and mp.Code then throws, so the
            // screen cannot open for such a device.
            _performanceRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.DIAG_FlowRate, mp.Code);
            // Every lookup passes the same mp.Code, so all six registers belong to one measuring
            // point and only the register code differs.
            _avgSpeedOfSoundRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.MEAS_SndSpdAvgInt, mp.Code);
            _avgSpeedOfGasRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.MEAS_VelosAvgInt, mp.Code);
            _temperatureRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.MEAS_TempAvgInt, mp.Code);
            _pressureRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.MEAS_PresAvgInt, mp.Code);
            _flowRateVolumeActualRegister = ModbusService.GetRegisterByCode(RegisterCodeEnum.MEAS_VolFloInt, mp.Code);
        }

        /// <summary>
        /// The poll event can arrive off the UI thread, so bound values are updated through the
        /// dispatcher; the handler returns before they change.
        /// </summary>
        protected override void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            // InvokeAsync is not awaited, so the poll event's caller continues while the update is
            // still queued.
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                // Values are read when the dispatched work runs, not when the event fired, so a
                // later poll may already have changed the registers.
                Temperature.Value = UnitsService.GetUnitsValue(_temperatureRegister);
                // Each value is recomputed with the same GetUnitsValue call the constructor used,
                // so polled numbers follow the same unit conversion as the first display.
                Pressure.Value = UnitsService.GetUnitsValue(_pressureRegister);
                DeviceTime.Value = DiagnosticDeviceService.DeviceTime;
                _velocityOfSound.Value = UnitsService.GetUnitsValue(_avgSpeedOfSoundRegister);
                _velocityOfGas.Value = UnitsService.GetUnitsValue(_avgSpeedOfGasRegister);
                _volumetricFlowActualCondition.Value = UnitsService.GetUnitsValue(_flowRateVolumeActualRegister);
                // The existing Performance object is updated through SetValue rather than
                // replaced, which keeps the chart's reference from construction valid.
                Charts.Performance.SetValue(_performanceRegister.Value.Convert<ushort>());

            });
        }
    }
}
