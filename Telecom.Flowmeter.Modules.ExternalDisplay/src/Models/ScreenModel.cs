/*
 * Holds one configurable screen entry of an external display as a bindable object, and converts it
 * to and from ScreensDeviceManager.Dto. Each setter goes through Prism's SetProperty, which stores
 * the value and raises PropertyChanged only when it differs from the current one. FromDto and
 * ToDto copy the same nine fields one by one. Number is outside that mapping, so it stays at its
 * default in models built from a DTO and is dropped when converting back.
 */
using Prism.Mvvm;
using System;
using Telecom.Flowmeter.Modules.ExternalDisplay.Components.Screens;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Models
{
    internal sealed class ScreenModel : BindableBase, ICloneable
    {
        /// <summary>
        /// The fields hold only numbers and strings, so no mutable reference data sits behind these
        /// properties.
        /// </summary>
        private int    _Number;
        private string _ParameterNameRu;
        private string _ParameterNameEn;
        private ushort _RegAddress;
        private ushort _DataType;
        private ushort _DataUnit;
        private ushort _DecimalPointPosition;
        private float  _AdjustFactor;
        private float  _RangeBarMaxValue;
        private float  _RangeBarMinValue;

        public int Number
        {
            get { return _Number; }
            set { SetProperty(ref _Number, value); }
        }

        public string ParameterNameRu
        {
            get { return _ParameterNameRu; }
            set { SetProperty(ref _ParameterNameRu, value); }
        }

        public string ParameterNameEn
        {
            get { return _ParameterNameEn; }
            set { SetProperty(ref _ParameterNameEn, value); }
        }

        public ushort RegAddress
        {
            get { return _RegAddress; }
            set { SetProperty(ref _RegAddress, value); }
        }

        public ushort DataType
        {
            get { return _DataType; }
            set { SetProperty(ref _DataType, value); }
        }

        public ushort DataUnit
        {
            get { return _DataUnit; }
            set { SetProperty(ref _DataUnit, value); }
        }

        public ushort DecimalPointPosition
        {
            get { return _DecimalPointPosition; }
            set { SetProperty(ref _DecimalPointPosition, value); }
        }

        public float AdjustFactor
        {
            get { return _AdjustFactor; }
            set { SetProperty(ref _AdjustFactor, value); }
        }

        public float RangeBarMaxValue
        {
            get { return _RangeBarMaxValue; }
            set { SetProperty(ref _RangeBarMaxValue, value); }
        }

        public float RangeBarMinValue
        {
            get { return _RangeBarMinValue; }
            set { SetProperty(ref _RangeBarMinValue, value); }
        }
		
        /// <summary>
        /// MemberwiseClone copies every field as is, and strings cannot be changed in place, so
        /// editing the copy's properties leaves the source untouched.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// The object initializer runs each setter, but nothing is subscribed yet, so those change
        /// events reach no one. Number keeps 0. A null dto throws NullReferenceException on the
        /// first member read.
        /// </summary>
        public static ScreenModel FromDto(ScreensDeviceManager.Dto dto)
        {
            return new ScreenModel
            {
                ParameterNameRu       = dto.ParameterNameRu,
                ParameterNameEn       = dto.ParameterNameEn,
                RegAddress            = dto.RegAddress,
                DataType              = dto.DataType,
                DataUnit              = dto.DataUnit,
                DecimalPointPosition  = dto.DecimalPointPosition,
                AdjustFactor          = dto.AdjustFactor,
                RangeBarMaxValue      = dto.RangeBarMaxValue,
                RangeBarMinValue      = dto.RangeBarMinValue
            };
        }

        /// <summary>
        /// Inverse of FromDto over the same nine fields, so a FromDto then ToDto round trip
        /// reproduces them; the model's Number is written nowhere in the Dto.
        /// </summary>
        public static ScreensDeviceManager.Dto ToDto(ScreenModel model)
        {
            return new ScreensDeviceManager.Dto
            {
                ParameterNameRu       = model.ParameterNameRu,
                ParameterNameEn       = model.ParameterNameEn,
                RegAddress            = model.RegAddress,
                DataType              = model.DataType,
                DataUnit              = model.DataUnit,
                DecimalPointPosition  = model.DecimalPointPosition,
                AdjustFactor          = model.AdjustFactor,
                RangeBarMaxValue      = model.RangeBarMaxValue,
                RangeBarMinValue      = model.RangeBarMinValue
            };
        }
    }
}
