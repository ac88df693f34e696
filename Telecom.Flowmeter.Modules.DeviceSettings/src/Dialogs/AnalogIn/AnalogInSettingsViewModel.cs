/*
 * Edits the settings of one analog input junction through Modbus register wrappers. The
 * constructor checks the junction, fills the selection lists and then calls GetDataFromDevice. The
 * first call only creates the wrappers for port 1 or 2, and each later call reads all of them in
 * parallel before copying sensor type and unit into bindable properties. Because setting
 * SensorType replaces the unit list and resets the unit, the type is loaded before the unit.
 * PutDataToDevice asks for confirmation, copies type and unit back into their wrappers, validates
 * the changed wrappers and writes them.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.AnalogIn
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    using BusinessAccess.Enums;

    using Common.Models;

    using NLog;

    using Properties;

    using Telecom.Flowmeter.Services.Modbus;
    using Telecom.Flowmeter.Services.Notification;

    internal sealed class AnalogInSettingsViewModel : BaseSettingsViewModel
    {
        #region Private fields

        private ObservableCollection<ItemDescriptor<ushort>> _SensorTypes;

        private ObservableCollection<ItemDescriptor<ushort>> _TemperatureUnits;

        private ObservableCollection<ItemDescriptor<ushort>> _PressureUnits;

        /// <summary>
        /// Points at either PressureUnits or TemperatureUnits, or is null for a HART sensor; the
        /// SensorType setter chooses which.
        /// </summary>
        private ObservableCollection<ItemDescriptor<ushort>> _SensorUnits;

        /// <summary>
        /// Raw sensor-type register value: 0 HART, 1 pressure, 2 temperature.
        /// </summary>
        private ushort _SensorType;

        /// <summary>
        /// Nullable because a HART sensor has no unit list, so the unit is cleared.
        /// </summary>
        private ushort? _SensorUnit;

        /// <summary>
        /// Holds every non-null wrapper once built; while it is null, GetDataFromDevice builds
        /// wrappers instead of reading.
        /// </summary>
        private WrapperRegister[] _wrappers;

        /// <summary>
        /// The type and unit wrappers are not exposed; the UI edits SensorType and SensorUnit,
        /// which are copied to and from these wrappers.
        /// </summary>
        private WrapperRegister _sensorTypeW;

        private WrapperRegister _sensorUnitW;

        private WrapperRegister _RangeLowerW;

        private WrapperRegister _RangeUpperW;

        private WrapperRegister _ShiftCalibrationW;

        private WrapperRegister _GainCalibrationW;

        private WrapperRegister _Hart1AddressW;

        private WrapperRegister _Hart2AddressW;

        private WrapperRegister _Hart3AddressW;

        #endregion

        /// <summary>
        /// Title is set before the junction is checked; a null junction or one that is not AnalogIn
        /// throws.
        /// </summary>
        public AnalogInSettingsViewModel(IModbus modbusService, ILogger logger, INotificationService notificationService, Models.Junction junction)
            : base(modbusService, notificationService, logger)
        {
            Title = Resources.TitleAnalogInSettings;

            if (junction == null)
            {
                throw new ArgumentNullException(nameof(junction));
            }

            if (junction.JunctionType != Enums.JunctionType.AnalogIn)
            {
                throw new ArgumentException(nameof(junction));
            }

            Junction = junction;

            // The lists must exist before the first load, because the SensorType setter reads
            // PressureUnits and TemperatureUnits.
            InitFormDefaults();

            IsEnabled = true;

            // On this first call the wrappers are only created and no await meets an unfinished
            // task, so it runs to completion here even though the task is not awaited.
            GetDataFromDevice();
        }

        #region Properties

        #region Is...sensor

        public bool IsHartSensor => _SensorType == 0;

        public bool IsHartThirdSensor
        {
            get
            {
                var groupCode = ModbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code;
                // The non-short-circuit & evaluates the device group even when the sensor is not
                // HART.
                return IsHartSensor & groupCode == DeviceGroupEnum.TelecomFlowI_MultiOutput_Coriolis;
            }
        }

        public bool IsAnalogSensor => !IsHartSensor;

        public ushort SensorType
        {
            get
            {
                return _SensorType;
            }
            set
            {
                SetProperty(ref _SensorType, value);
                // The derived flags depend on _SensorType, so they are raised by hand.
                RaisePropertyChanged(nameof(IsHartSensor));
                RaisePropertyChanged(nameof(IsAnalogSensor));

                // Pressure (1) and temperature (2) each get their unit list; HART and any unknown
                // value get none.
                if (_SensorType == 1)
                {
                    SensorUnits = PressureUnits;
                }
                else if (_SensorType == 2)
                {
                    SensorUnits = TemperatureUnits;
                }
                else
                {
                    SensorUnits = null;
                }

                // Runs on every set, even with the same value, and resets the unit to the list's
                // first entry, e.g. type 2 gives 32 (Celsius) and type 1 gives 7 (Bar).
                SensorUnit = SensorUnits?.FirstOrDefault().Value;
            }
        }

        #endregion

        /// <summary>
        /// Список доступных типов входа
        /// </summary>
        public ObservableCollection<ItemDescriptor<ushort>> SensorTypes
        {
            get { return _SensorTypes; }
            set { SetProperty(ref _SensorTypes, value); }
        }

        /// <summary>
        /// Список единиц температуры
        /// </summary>
        public ObservableCollection<ItemDescriptor<ushort>> TemperatureUnits
        {
            get { return _TemperatureUnits; }
            set { SetProperty(ref _TemperatureUnits, value); }
        }

        /// <summary>
        /// Список единиц измерения давления
        /// </summary>
        public ObservableCollection<ItemDescriptor<ushort>> PressureUnits
        {
            get { return _PressureUnits; }
            set { SetProperty(ref _PressureUnits, value); }
        }

        /// <summary>
        /// Список единиц измерения
        /// </summary>
        public ObservableCollection<ItemDescriptor<ushort>> SensorUnits
        {
            get { return _SensorUnits; }
            set { SetProperty(ref _SensorUnits, value); }
        }

        /// <summary>
        /// Единица измерения
        /// </summary>
        public ushort? SensorUnit
        {
            get { return _SensorUnit; }
            set { SetProperty(ref _SensorUnit, value); }
        }

        #region Wrappers

        /// <summary>
        /// Нижний предел диапазона
        /// </summary>
        public WrapperRegister RangeLowerW
        {
            get { return _RangeLowerW; }
            set { SetProperty(ref _RangeLowerW, value); }
        }

        /// <summary>
        /// Верхний предел диапазона
        /// </summary>
        public WrapperRegister RangeUpperW
        {
            get { return _RangeUpperW; }
            set { SetProperty(ref _RangeUpperW, value); }
        }

        /// <summary>
        /// Коэффициент сдвига
        /// </summary>
        public WrapperRegister ShiftCalibrationW
        {
            get { return _ShiftCalibrationW; }
            set { SetProperty(ref _ShiftCalibrationW, value); }
        }

        /// <summary>
        /// Коэффициент усиления
        /// </summary>
        public WrapperRegister GainCalibrationW
        {
            get { return _GainCalibrationW; }
            set { SetProperty(ref _GainCalibrationW, value); }
        }

        /// <summary>
        /// Адрес HART-протокола устройства
        /// </summary>
        public WrapperRegister Hart1AddressW
        {
            get { return _Hart1AddressW; }
            set { SetProperty(ref _Hart1AddressW, value); }
        }

        /// <summary>
        /// Адрес HART-протокола датчика 2
        /// </summary>
        public WrapperRegister Hart2AddressW
        {
            get { return _Hart2AddressW; }
            set { SetProperty(ref _Hart2AddressW, value); }
        }

        /// <summary>
        /// Адрес HART-протокола датчика 3
        /// </summary>
        public WrapperRegister Hart3AddressW
        {
            get { return _Hart3AddressW; }
            set { SetProperty(ref _Hart3AddressW, value); }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Returns true only if every wrapper reports IsInit after the load.
        /// </summary>
        public override async Task<bool> GetDataFromDevice()
        {
            var groupCode = ModbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code;

            // PortNumber must be 1 or 2; any other value leaves every wrapper null, so _wrappers
            // is empty and the _sensorTypeW check below throws NullReferenceException.
            if (_wrappers == null)
            {
                if (Junction.PortNumber == 1)
                {
                    RangeLowerW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor1_Level_Start));
                    RangeUpperW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor1_Level_End));
                    ShiftCalibrationW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor1_Calibr_Offset));
                    GainCalibrationW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor1_Calibr_Gain));
                    Hart1AddressW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor1_Hart_Address));

                    Hart2AddressW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor2_Hart_Address));
                    // The third HART address exists only for the Coriolis group; otherwise
                    // Hart3AddressW stays null and is filtered out below.
                    if (groupCode == DeviceGroupEnum.TelecomFlowI_MultiOutput_Coriolis)
                    {
                        Hart3AddressW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor3_Hart_Address));
                    }

                    _sensorTypeW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor_Select));
                    _sensorUnitW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor_Unit));
                }
                else if (Junction.PortNumber == 2)
                {
                    RangeLowerW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor2_Level_Start));
                    RangeUpperW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor2_Level_End));
                    ShiftCalibrationW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor2_Calibr_Offset));
                    GainCalibrationW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor2_Calibr_Gain));
                    // Port 2 uses its own Hart1 and Hart2 codes, while port 1 takes its second
                    // HART address from the Sensor2 code.
                    Hart1AddressW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor2_Hart1_Address));
                    Hart2AddressW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor2_Hart2_Address));
                    if (groupCode == DeviceGroupEnum.TelecomFlowI_MultiOutput_Coriolis)
                    {
                        Hart3AddressW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor2_Hart3_Address));
                    }

                    _sensorTypeW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor2_Select));
                    _sensorUnitW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.AI_Sensor2_Unit));
                }

                // Dropping the nulls lets reads, writes and Dispose loop over the array without
                // checks.
                _wrappers = new[] { RangeLowerW, RangeUpperW, ShiftCalibrationW, GainCalibrationW, Hart1AddressW, Hart2AddressW, Hart3AddressW, _sensorTypeW, _sensorUnitW }.Where(e => e != null).ToArray();
            }
            else
            {
                // All reads complete before the checks below run.
                await Task.WhenAll(_wrappers.Select(@_ => @_.ReadAsync()));
            }

            // A value that is not a boxed ushort leaves the current selection unchanged.
            if (_sensorTypeW.IsInit && _sensorTypeW.Value is ushort)
            {
                SensorType = (ushort)_sensorTypeW.Value;
            }

            // Applied after the type, because setting the type has just reset the unit to the
            // list's first entry.
            if (_sensorUnitW.IsInit && _sensorUnitW.Value is ushort)
            {
                SensorUnit = (ushort)_sensorUnitW.Value;
            }

            // Awaiting Task.FromResult completes at once; the result is false if any wrapper is
            // not initialized.
            return await Task.FromResult(_wrappers.All(e => e.IsInit));
        }

        /// <summary>
        /// Each entry pairs a display text with the raw code the device uses, taken from the enums,
        /// so list order sets the default unit chosen when the type changes.
        /// </summary>
        private void InitFormDefaults()
        {
            SensorTypes = new ObservableCollection<ItemDescriptor<ushort>>
                    {
                        new ItemDescriptor<ushort>(Resources.AnalogInSensorTypeHart, (ushort) AnalogInSensorTypeEnum.Hart),
                        new ItemDescriptor<ushort>(Resources.AnalogInSensorTypePressure, (ushort) AnalogInSensorTypeEnum.Pressure),
                        new ItemDescriptor<ushort>(Resources.AnalogInSensorTypeTemperature, (ushort) AnalogInSensorTypeEnum.Temperature),
                    };

            TemperatureUnits = new ObservableCollection<ItemDescriptor<ushort>>
                    {
                        new ItemDescriptor<ushort>(Resources.UnitTemperatureCelsius, (ushort) AnalogInUnitTemperatureEnum.Celsius),
                        new ItemDescriptor<ushort>(Resources.UnitTemperatureFahrenheit, (ushort) AnalogInUnitTemperatureEnum.Fahrenheit),
                        new ItemDescriptor<ushort>(Resources.UnitTemperatureRankine, (ushort) AnalogInUnitTemperatureEnum.Rankine),
                        new ItemDescriptor<ushort>(Resources.UnitTemperatureKelvin, (ushort) AnalogInUnitTemperatureEnum.Kelvin),
                    };

            PressureUnits = new ObservableCollection<ItemDescriptor<ushort>>
                    {
                        new ItemDescriptor<ushort>(Resources.UnitPressureBar, (ushort) AnalogInUnitPressureEnum.Bar),
                        new ItemDescriptor<ushort>(Resources.UnitPressureMilliBar, (ushort) AnalogInUnitPressureEnum.MilliBar),
                        new ItemDescriptor<ushort>(Resources.UnitPressureKgPerSquareCm, (ushort) AnalogInUnitPressureEnum.KgPerSquareCm),
                        new ItemDescriptor<ushort>(Resources.UnitPressurePascal, (ushort) AnalogInUnitPressureEnum.Pascal),
                        new ItemDescriptor<ushort>(Resources.UnitPressureKiloPascal, (ushort) AnalogInUnitPressureEnum.KiloPascal),
                        new ItemDescriptor<ushort>(Resources.UnitPressureMegaPascal, (ushort) AnalogInUnitPressureEnum.MegaPascal),
                    };
        }

        public override async Task<bool> PutDataToDevice()
        {
            // Any answer other than Yes, including Cancel or closing the box, returns false with
            // nothing written.
            if (MessageBox.Show(Resources.MessageConfirmWriteAction, Resources.TitleConfirmWriteAction, MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return false;
            }

            if (_sensorTypeW.IsInit)
            {
                _sensorTypeW.Value = SensorType;
            }

            if (_sensorUnitW.IsInit)
            {
                // With no unit (HART) the unit wrapper keeps its current value.
                if (SensorUnit.HasValue)
                {
                    _sensorUnitW.Value = SensorUnit.Value;
                }
            }

            var changedW = _wrappers.Where(e => e.IsChanged).ToList();
            // If any changed wrapper is invalid, the method throws before a single write is made.
            if (!changedW.All(e => e.IsValid))
            {
                throw new FormatException();
            }

            // All stops at the first failed write, so the wrappers after it in the list are not
            // written and the result is false.
            return await Task.FromResult(changedW.All(e => e.Write().IsSuccess));
        }

        public override void Dispose()
        {
            // Wrappers are disposed before the references are dropped; the public ones are cleared
            // through their setters, which raise change notifications.
            Array.ForEach(_wrappers, e => e.Dispose());
            RangeLowerW = null;
            RangeUpperW = null;
            ShiftCalibrationW = null;
            GainCalibrationW = null;
            Hart1AddressW = null;
            Hart2AddressW = null;
            Hart3AddressW = null;
            _sensorTypeW = null;
            _sensorUnitW = null;

            // The lists are cleared through their fields, so no change notifications are raised
            // for them.
            _SensorTypes = null;
            _TemperatureUnits = null;
            _PressureUnits = null;
            _SensorUnits = null;
            base.Dispose();
        }

        #endregion
    }
}
