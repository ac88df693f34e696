/*
 * Shows accumulated mass and volume for the device's first measuring point, and net oil mass
 * values when an oil calculator is selected. Init looks up the registers once, during
 * construction. After that, each RegistersRequest event from the Modbus service queues a UI
 * dispatcher update. The update reads those registers through the units service into bindable
 * properties. Missing registers display as 0, and Dispose must be called to detach from the event.
 */
namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.LiquidCoriolis
{
    using System;
    using System.Linq;

    using Prism.Mvvm;

    using Telecom.Flowmeter.BusinessAccess.Enums;
    using Telecom.Flowmeter.BusinessAccess.Models;
    using Telecom.Flowmeter.Common.Extensions;
    using Telecom.Flowmeter.Modules.MeterReading.Properties;
    using Telecom.Flowmeter.Services.Modbus;
    using Telecom.Flowmeter.Services.Modbus.Extensions;
    using Telecom.Flowmeter.Services.Modbus.Models;
    using Telecom.Flowmeter.Services.Units;

    using ModbusConverter = Telecom.Flowmeter.Services.Modbus.Extensions.ModbusConverter;

    /// <summary>
    /// <see cref="PathValuesViewModel"/>
    /// </summary>
    internal class PathValuesViewModel : BindableBase, IDisposable
    {
        /// <summary>
        /// Provides register lookups, the connected device's group and the RegistersRequest event
        /// this instance subscribes to.
        /// </summary>
        private readonly IModbus _modbusService;

        private readonly IUnitsService _unitsService;

        /// <summary>
        /// Backs FlowRateMass, which is filled from the AccumulatedMass register.
        /// </summary>
        private double _FlowRateMass;

        private double _VolumeFlowRate;

        private double _MassOilNettoPos;

        private double _FlowRateOilNettoMass;

        /// <summary>
        /// Each register field is resolved once in Init and may be null when the device lacks that
        /// register. The update handler checks each one before reading it.
        /// </summary>
        private RegisterModel _flowRateMassR;

        private RegisterModel _volumeFlowRateR;

        private RegisterModel _flowRateOilNettoMassR;

        private RegisterModel _massOilNettoPosR;

        /// <summary>
        /// Looked up with a null point code rather than the measuring point's code; its value
        /// decides VisibleParam.
        /// </summary>
        private RegisterModel _calculatorChoiceR;

        private bool _VisibleParam;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="modbusService">Сервис работы с устройством по протоколу modbus</param>
        /// <param name="logger">Журнал</param>
        /// <param name="unitsService">Сервис единиц измерений</param>
        public PathValuesViewModel(IModbus modbusService, NLog.ILogger logger, IUnitsService unitsService)
        {
            _modbusService = modbusService;
            _unitsService = unitsService;

            // Until Dispose removes this handler, the Modbus service's event holds a reference to
            // this instance and keeps queuing updates.
            _modbusService.RegistersRequest += ModbusService_RegistersRequest;
            Init();
        }

        private void Init()
        {
            // First() throws when the device has no measuring points. Every per-point register
            // below uses that first point's code.
            var mp = _modbusService.DeviceProperties.MeasuringPoints.First();
            _calculatorChoiceR = _modbusService.GetRegisterByCode(RegisterCodeEnum.SelectTheOilCalculator, (string)null);
            _massOilNettoPosR = _modbusService.GetRegisterByCode(RegisterCodeEnum.MassOilNettoPosMeasurePoint1, mp.Code);
            _flowRateMassR = _modbusService.GetRegisterByCode(RegisterCodeEnum.AccumulatedMass, mp.Code);
            _flowRateOilNettoMassR = _modbusService.GetRegisterByCode(RegisterCodeEnum.OilFlowRateMeasurePoint1, mp.Code);
            _volumeFlowRateR = _modbusService.GetRegisterByCode(RegisterCodeEnum.AccumulatedVolume, mp.Code);

            // VisibleParam is assigned only here in this class, so later changes to the calculator
            // register are not picked up. A missing register leaves VisibleParam false, which
            // hides the oil values.
            if (_calculatorChoiceR != null)
            {
                // Any nonzero register value, read as an unsigned 16-bit number, shows the oil
                // values. For example, 0 hides them and 2 shows them.
                VisibleParam = ModbusConverter.Convert<ushort>(_calculatorChoiceR.Value) > 0;
            }
        }

        private void ModbusService_RegistersRequest(RegistersRequestModel request)
        {
            // Setting the properties on the UI dispatcher makes PropertyChanged fire on that
            // thread. InvokeAsync only queues the work, so the event handler returns without
            // waiting.
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                if (_flowRateMassR != null)
                {
                    FlowRateMass = _unitsService.GetUnitsValue(_flowRateMassR);
                }
                else
                {
                    // A missing register displays 0 instead of keeping a stale value.
                    FlowRateMass = 0;
                }

                if (_volumeFlowRateR != null)
                {
                    VolumeFlowRate = _unitsService.GetUnitsValue(_volumeFlowRateR);
                }
                else
                {
                    VolumeFlowRate = 0;
                }

                // While hidden, the two oil properties are not updated and keep their previous
                // values, which are 0 until they are first set.
                if (VisibleParam)
                {
                    if (_massOilNettoPosR != null)
                    {
                        MassOilNettoPos = _unitsService.GetUnitsValue(_massOilNettoPosR);
                    }
                    else
                    {
                        MassOilNettoPos = 0;
                    }

                    if (_flowRateOilNettoMassR != null)
                    {
                        FlowRateOilNettoMass = _unitsService.GetUnitsValue(_flowRateOilNettoMassR);
                    }
                    else
                    {
                        FlowRateOilNettoMass = 0;
                    }
                }
            });
        }

        /// <summary>
        /// Detaches from RegistersRequest. A dispatcher update that was already queued still runs
        /// once afterwards.
        /// </summary>
        public void Dispose()
        {
            _modbusService.RegistersRequest -= ModbusService_RegistersRequest;
        }

        /// <summary>
        /// Видимость параметров
        /// </summary>
        public bool VisibleParam
        {
            get => _VisibleParam;
            // Prism's SetProperty raises PropertyChanged only when the new value differs from the
            // stored one.
            set => SetProperty(ref _VisibleParam, value);
        }

        /// <summary>
        /// Накопленная масса
        /// </summary>
        public double FlowRateMass
        {
            get => _FlowRateMass;
            set => SetProperty(ref _FlowRateMass, value);
        }

        /// <summary>
        /// Накопленный объём
        /// </summary>
        public double VolumeFlowRate
        {
            get => _VolumeFlowRate;
            set => SetProperty(ref _VolumeFlowRate, value);
        }

        /// <summary>
        /// Масса чистого нефтепродукта
        /// </summary>
        public double MassOilNettoPos
        {
            get => _MassOilNettoPos;
            set => SetProperty(ref _MassOilNettoPos, value);
        }

        /// <summary>
        /// Массовый расход чистого нефтепродукта
        /// </summary>
        public double FlowRateOilNettoMass
        {
            get => _FlowRateOilNettoMass;
            set => SetProperty(ref _FlowRateOilNettoMass, value);
        }

        /// <summary>
        /// Recomputed on every read by inserting the current volume unit caption into the
        /// AccumulatedVolume resource format. Nothing here raises a change notification for it.
        /// </summary>
        public string VolumeFlowRateCaption => $"{string.Format(Resources.AccumulatedVolume, _unitsService.Captions.VolumeCaption.Caption)}";

        public string FlowRateMassCaption => $"{string.Format(Resources.AccumulatedMass, _unitsService.Captions.MassCaption.Caption)}";

        public string OilMassFlowCaption
        {
            get
            {
                // LiquidCoriolis devices get a net oil mass label in the mass unit. Every other
                // device group gets a label for mass reduced to 15 °C, showing the density unit
                // caption.
                if (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code == DeviceGroupEnum.LiquidCoriolis)
                {
                    return string.Format("Масса чистого нефтепродукта, [{0}]", _unitsService.Captions.MassCaption.Caption);
                }

                return string.Format("Приведённая масса при 15° С, [{0}]", _unitsService.Captions.DensityCaption.Caption);
            }
        }

        public string FlowRateOilNettoMassCaption
        {
            get
            {
                // Uses the same device group check as OilMassFlowCaption. Liquid Coriolis devices
                // get a net oil mass flow label in the mass flow rate unit, and others get a label
                // for mass at 20 °C with the density unit caption.
                if (_modbusService.ConnectedDevice.Device.DeviceType.DeviceGroup.Code == DeviceGroupEnum.LiquidCoriolis)
                {
                    return string.Format("Массовый расход чистого нефтепродукта, [{0}]", _unitsService.Captions.FlowRateMassCaption.Caption);
                }

                return string.Format("Приведённая масса при 20° С, [{0}]", _unitsService.Captions.DensityCaption.Caption);
            }
        }
    }
}
