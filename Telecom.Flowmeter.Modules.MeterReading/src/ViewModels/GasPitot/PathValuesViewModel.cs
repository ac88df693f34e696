/*
 * Shows six live measurements as bindable numbers with unit captions: accumulated volume and mass,
 * two densities, pipe diameter and vortex frequency. The constructor subscribes to the Modbus
 * service's RegistersRequest event and resolves the six registers once. Each time the event fires,
 * all six values are converted through the units service on the UI dispatcher. Registers the
 * device lacks stay null, and their values read as zero. Dispose must be called to detach the
 * handler from the service.
 */
using Prism.Mvvm;
using System;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.GasPitot
{
    class PathValuesViewModel : BindableBase, IDisposable
    {
        private IModbus _modbusService;
        private IUnitsService _unitsService;
        private double _TotalVolumeOcPos;
        private double _TotalMassPos;
        private double _DensityNormMethod;
        private double _CalcDensity;
        private double _PipelineDiametr;
        private double _WhirlwindFrequency;
        /// <summary>
        /// A register field is null when the device does not define that code. The fields are
        /// resolved only in Init and never refreshed.
        /// </summary>
        private RegisterModel _totalVolumeOcPosR;
        private RegisterModel _totalMassPosR;
        private RegisterModel _densityNormMethodR;
        private RegisterModel _calcDensityR;
        private RegisterModel _pipelineDiametrR;
        private RegisterModel _whirlwindFrequencyR;




        public PathValuesViewModel(IModbus modbusService, IUnitsService unitsService)
        {
            _modbusService = modbusService;
            _unitsService = unitsService;
            // The service holds this handler until Dispose runs, and the handler keeps this view
            // model reachable from the service.
            _modbusService.RegistersRequest += ModbusService_RegistersRequest;
            Init();
        }

        /// <summary>
        /// Runs once from the constructor; the register lookups are not repeated later.
        /// </summary>
        private void Init()
        {
            // First throws if the device reports no measuring points, so construction needs at
            // least one. Only the first point's registers are shown.
            var p = _modbusService.DeviceProperties.MeasuringPoints.First();
            _totalVolumeOcPosR = _modbusService.GetRegisterByCode(RegisterCodeEnum.TotalVolumeOcPos, p.Code); //Накопленный объём (ОЦ)
            _totalMassPosR = _modbusService.GetRegisterByCode(RegisterCodeEnum.TotalMassPos, p.Code); //Накопленная масса
            _densityNormMethodR = _modbusService.GetRegisterByCode(RegisterCodeEnum.DensityNormMethod, p.Code); //Плотность (р/у)
            // These three are looked up without a measuring point code, unlike the three above.
            _calcDensityR = _modbusService.GetRegisterByCode(RegisterCodeEnum.CalcDensity); //Плотность (н/у)
            _pipelineDiametrR = _modbusService.GetRegisterByCode(RegisterCodeEnum.PipelineDiametr); //Диаметр трубы с учетом темп. расширения
            _whirlwindFrequencyR = _modbusService.GetRegisterByCode(RegisterCodeEnum.WhirlwindFrequency); //Частота вихрей
        }


        /// <summary>
        /// The request argument is not inspected, so every request refreshes all six values.
        /// </summary>
        private void ModbusService_RegistersRequest(RegistersRequestModel request)
        {
            // InvokeAsync queues the work on the UI thread without waiting, so change
            // notifications reach bindings on the thread that owns them. The handler returns
            // before the values are set.
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {

                //Накопленный объём (ОЦ)
                if (_totalVolumeOcPosR != null)
                {
                    TotalVolumeOcPos = _unitsService.GetUnitsValue(_totalVolumeOcPosR);
                }
                else
                {
                    // A device without this register gets 0 written on every refresh.
                    TotalVolumeOcPos = 0d;
                }
                //Накопленная масса
                if (_totalMassPosR != null)
                {
                    TotalMassPos = _unitsService.GetUnitsValue(_totalMassPosR);
                }
                else
                {
                    TotalMassPos = 0d;
                }

                //Плотность (р/у)
                if (_densityNormMethodR != null)
                {
                    DensityNormMethod = _unitsService.GetUnitsValue(_densityNormMethodR);
                }
                else
                {
                    DensityNormMethod = 0d;
                }

                //Плотность (н/у)
                if (_calcDensityR != null)
                {
                    CalcDensity = _unitsService.GetUnitsValue(_calcDensityR);
                }
                else
                {
                    CalcDensity = 0d;
                }

                //Диаметр трубы с учетом темп. расширения
                if (_pipelineDiametrR != null)
                {
                    PipelineDiametr = _unitsService.GetUnitsValue(_pipelineDiametrR);
                }
                else
                {
                    PipelineDiametr = 0d;
                }

                //Частота вихрей
                if (_whirlwindFrequencyR != null)
                {
                    WhirlwindFrequency = _unitsService.GetUnitsValue(_whirlwindFrequencyR);
                }
                else
                {
                    WhirlwindFrequency = 0d;
                }
            });
        }

        public void Dispose()
        {
            // Without this, the service keeps invoking the handler and keeps this instance alive
            // after it is disposed.
            _modbusService.RegistersRequest -= ModbusService_RegistersRequest;
        }


        #region Свойства




        /// <summary>
        /// SetProperty raises PropertyChanged only when the new value differs, so repeated equal
        /// readings cause no rebinding.
        /// </summary>
        public double TotalVolumeOcPos
        {
            get => _TotalVolumeOcPos;
            set => SetProperty(ref _TotalVolumeOcPos, value);
        }

        public double TotalMassPos
        {
            get => _TotalMassPos;
            set => SetProperty(ref _TotalMassPos, value);
        }

        public double DensityNormMethod
        {
            get => _DensityNormMethod;
            set => SetProperty(ref _DensityNormMethod, value);
        }

        public double CalcDensity
        {
            get => _CalcDensity;
            set => SetProperty(ref _CalcDensity, value);
        }

        public double PipelineDiametr
        {
            get => _PipelineDiametr;
            set => SetProperty(ref _PipelineDiametr, value);
        }

        public double WhirlwindFrequency
        {
            get => _WhirlwindFrequency;
            set => SetProperty(ref _WhirlwindFrequency, value);
        }
        #endregion

        /// <summary>
        /// Captions are rebuilt on every read and raise no change notification, so a change of
        /// units shows only when a binding reads them again.
        /// </summary>
        public string TotalVolumeOcPosCaption => $"Накопленный объём, [{_unitsService.GetCaption(_totalVolumeOcPosR).Caption}]";
        public string TotalMassPosCaption => $"Накопленная масса, [{_unitsService.GetCaption(_totalMassPosR).Caption}]";
        public string DensityNormCaption => $"Плотность (р/у), [{_unitsService.GetCaption(_densityNormMethodR).Caption}]";
        public string CalcDensityCaption => $"Плотность (н/у), [{_unitsService.GetCaption(_calcDensityR).Caption}]";
        public string PipelineDiametrCaption => $"Диаметр трубы с учётом температурного расширения, [{_unitsService.GetCaption(_pipelineDiametrR).Caption}]";
        public string WhirlwindFrequencyCaption => $"Частота вихрей, [{_unitsService.GetCaption(_whirlwindFrequencyR).Caption}]";
    }
}
