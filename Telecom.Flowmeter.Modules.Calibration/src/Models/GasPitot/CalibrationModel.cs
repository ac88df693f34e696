/*
 * Holds the values of a pitot gas calibration for binding: pressure, temperature, zero
 * differential pressure, flow rate and a ready-to-write flag, each raising a change notification
 * through SetProperty.
 */
using Prism.Mvvm;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.Calibration.Infrastructure;

namespace Telecom.Flowmeter.Modules.Calibration.Models.GasPitot
{
    internal class CalibrationModel : BindableBase
    {
        private float _pressure;

        private float _temperature;

        private float _zeroDifPressure;

        private float _flowRate;

        private bool _isReadyForWrite;

        public float PressureW
        {
            get => _pressure;
            set => SetProperty(ref _pressure, value);
        }

        public float TemperatureW
        {
            get => _temperature;
            set => SetProperty(ref _temperature, value);
        }

        public float ZeroDifPressure
        {
            get => _zeroDifPressure;
            set => SetProperty(ref _zeroDifPressure, value);
        }

        public float FlowRate
        {
            get => _flowRate;
            set => SetProperty(ref _flowRate, value);
        }

        public bool IsReadyForWrite
        {
            get => _isReadyForWrite;
            set => SetProperty(ref _isReadyForWrite, value);
        }

        /// <summary>
        /// Everything starts at 0 and false; the backing fields _pressure and _temperature sit
        /// behind PressureW and TemperatureW.
        /// </summary>
        public CalibrationModel()
        {
        }
    }
}
