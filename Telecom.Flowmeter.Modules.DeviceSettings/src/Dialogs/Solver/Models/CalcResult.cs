/*
 * Holds seventeen float values as bindable properties, so a view bound to them refreshes whenever
 * code assigns a new value. Each property reads and writes its own private field through Prism's
 * SetProperty, which picks up the property name automatically. No property reads or changes
 * another, so values may be assigned in any order and each stays as last set.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Models
{
    /// <summary>
    /// Bindable holder of the solver's calculated gas values. Every property is a float that reads
    /// 0 until assigned, and SetProperty raises PropertyChanged only when the new value differs
    /// from the stored one.
    /// </summary>
    public class CalcResult : BindableBase
    {
        /// <summary>
        /// These are the backing fields, one per property. Writes should go through the properties,
        /// because assigning a field directly changes the value without notifying any binding.
        /// </summary>
        private float _CompressibilityFactor;
        private float _CompressibilityFactorNorm;
        private float _CompressibilityRatio;
        private float _DensityNormMethod;
        private float _Kappa;
        private float _DynViscosity;
        private float _VosCalc;
        private float _MolarMass;
        private float _DensityOc;
        private float _FlowRateMass;
        private float _Temperature;
        private float _Pressure;
        private float _TemperatureCalc;
        private float _CalcDensityZero;
        private float _CalcDensity;
        private float _KappaConst;
        private float _Viscosity;

        /// <summary>
        /// The comparison uses float equality, so 0 and -0 count as equal, and assigning NaN over a
        /// stored NaN raises no notification.
        /// </summary>
        public float CompressibilityFactor
        {
            get { return _CompressibilityFactor; }
            // SetProperty takes the field by ref so it can compare and overwrite it in place. The
            // property name reaches it through CallerMemberName, so a renamed property keeps its
            // notifications matched without edits here.
            set { SetProperty(ref _CompressibilityFactor, value); }
        }

        public float CompressibilityFactorNorm
        {
            get { return _CompressibilityFactorNorm; }
            set { SetProperty(ref _CompressibilityFactorNorm, value); }
        }

        public float CompressibilityRatio
        {
            get { return _CompressibilityRatio; }
            set { SetProperty(ref _CompressibilityRatio, value); }
        }

        public float DensityNormMethod
        {
            get { return _DensityNormMethod; }
            set { SetProperty(ref _DensityNormMethod, value); }
        }

        public float Kappa
        {
            get { return _Kappa; }
            set { SetProperty(ref _Kappa, value); }
        }

        public float DynViscosity
        {
            get { return _DynViscosity; }
            set { SetProperty(ref _DynViscosity, value); }
        }

        public float VosCalc
        {
            get { return _VosCalc; }
            set { SetProperty(ref _VosCalc, value); }
        }

        public float MolarMass
        {
            get { return _MolarMass; }
            set { SetProperty(ref _MolarMass, value); }
        }

        public float DensityOc
        {
            get { return _DensityOc; }
            set { SetProperty(ref _DensityOc, value); }
        }

        public float FlowRateMass
        {
            get { return _FlowRateMass; }
            set { SetProperty(ref _FlowRateMass, value); }
        }

        /// <summary>
        /// Temperature and TemperatureCalc are separate fields. Assigning one never updates or
        /// notifies the other, so a view bound to both shows whatever each was last given.
        /// </summary>
        public float Temperature
        {
            get { return _Temperature; }
            set { SetProperty(ref _Temperature, value); }
        }

        public float Pressure
        {
            get { return _Pressure; }
            set { SetProperty(ref _Pressure, value); }
        }

        public float TemperatureCalc
        {
            get { return _TemperatureCalc; }
            set { SetProperty(ref _TemperatureCalc, value); }
        }

        /// <summary>
        /// CalcDensityZero keeps its own value and is not derived from CalcDensity in this class,
        /// so each needs its own assignment.
        /// </summary>
        public float CalcDensityZero
        {
            get { return _CalcDensityZero; }
            set { SetProperty(ref _CalcDensityZero, value); }
        }

        public float CalcDensity
        {
            get { return _CalcDensity; }
            set { SetProperty(ref _CalcDensity, value); }
        }

        /// <summary>
        /// KappaConst is stored apart from Kappa, and Viscosity apart from DynViscosity. Nothing in
        /// this class keeps such pairs in step.
        /// </summary>
        public float KappaConst
        {
            get { return _KappaConst; }
            set { SetProperty(ref _KappaConst, value); }
        }

        public float Viscosity
        {
            get { return _Viscosity; }
            set { SetProperty(ref _Viscosity, value); }
        }
    }
}
