/*
 * Base for the gas calibration methods. It holds the bindable inputs shared by every method
 * (humidity values, a zero density, and constant temperature and pressure), a humidity type choice
 * and the list of gas components, while each subclass supplies its Id, its components and its
 * Calculate result. The constructor runs Init, builds the three humidity types and looks up Name
 * in the resources with the constructor argument as key. It then loads the components and sums
 * their fractions, and only after that asks for the Id. Overrides of Init, GetComponents and GetId
 * therefore run before the subclass constructor body and must not rely on fields it sets.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure
{
    internal abstract class AbstractMethod : BindableBase, IMethod
    {
        protected const string VO_SCALC_V2_x32 = "VoScalc_v2_x32.dll";

        protected const string VO_SCALC_V2_x64 = "VoScalc_v2_x64.dll";

        private float _FractionSum;

        private WrapperNumber<float> _HumidityW;

        private WrapperNumber<float> _HumidityPW;

        private WrapperNumber<float> _HumidityTW;

        private WrapperNumber<float> _DensityZeroW;
        private WrapperNumber<float> _TemperatureConstW;

        private WrapperNumber<float> _PressureConstW;

        private ushort _HumidityTypeSelected;
        private ObservableCollection<ItemDescriptor<ushort>> _HumidityTypes;

        public ushort HumidityTypeSelected
        {
            get => _HumidityTypeSelected;
            set => SetProperty(ref _HumidityTypeSelected, value);
        }

        public ObservableCollection<ItemDescriptor<ushort>> HumidityTypes
        {
            get => _HumidityTypes;
            set => SetProperty(ref _HumidityTypes, value);
        }

        public ObservableCollection<ComponentModel> ComponentItems { get; }

        /// <summary>
        /// Like the other wrapper getters below, this creates a zero wrapper when the field is
        /// null, so a binding never reads null, even after null is assigned; that lazy creation
        /// raises no change notification.
        /// </summary>
        public WrapperNumber<float> DensityZeroW
        {
            get => _DensityZeroW ?? (_DensityZeroW = new WrapperNumber<float>(0));
            set => SetProperty(ref _DensityZeroW, value);
        }

        public WrapperNumber<float> HumidityW
        {
            get => _HumidityW ?? (_HumidityW = new WrapperNumber<float>(0));
            set => SetProperty(ref _HumidityW, value);
        }

        public WrapperNumber<float> HumidityPW
        {
            get => _HumidityPW ?? (_HumidityPW = new WrapperNumber<float>(0));
            set => SetProperty(ref _HumidityPW, value);
        }

        public WrapperNumber<float> HumidityTW
        {
            get => _HumidityTW ?? (_HumidityTW = new WrapperNumber<float>(0));
            set => SetProperty(ref _HumidityTW, value);
        }

        public WrapperNumber<float> TemperatureConstW
        {
            get => _TemperatureConstW ?? (_TemperatureConstW = new WrapperNumber<float>(0));
            set => SetProperty(ref _TemperatureConstW, value);
        }

        public WrapperNumber<float> PressureConstW
        {
            get => _PressureConstW ?? (_PressureConstW = new WrapperNumber<float>(0));
            set => SetProperty(ref _PressureConstW, value);
        }

        public string Res { get; private set; }

        public string Name { get; private set; }

        public float FractionSum { get => _FractionSum;
          protected  set => SetProperty(ref _FractionSum, value);
        }

        public ushort Id { get; protected set; }
        private bool _IsValidFractionSum = true;

        public bool IsValidFractionSum
        {
            get => _IsValidFractionSum;
            set => SetProperty(ref _IsValidFractionSum, value);
        }

        public AbstractMethod(string res)
        {
            Res = res;
            Init();
            // Ids 0, 1 and 2 are the values HumidityTypeSelected holds, and its default of 0
            // selects the absolute type.
            HumidityTypes = new ObservableCollection<ItemDescriptor<ushort>>
                {
                    new ItemDescriptor<ushort>(Resources.HumidityTypeAbsolute, 0, null),
                    new ItemDescriptor<ushort>(Resources.HumidityTypeRelative, 1, null),
                    new ItemDescriptor<ushort>(Resources.MolarFraction, 2, null)
                };

            // Res doubles as a resource key, and a key with no entry leaves Name null.
            Name = Resources.ResourceManager.GetString(Res);

            IEnumerable<ComponentModel> components = GetComponents();
            // When a subclass returns null, ComponentItems stays null, the fraction sum stays 0
            // and the flag stays valid.
            if (components != null)
            {
                ComponentItems = new ObservableCollection<ComponentModel>(components);
                FractionChanged();
            }
            Id = GetId();
        }

        /// <summary>
        /// Replaces all six wrappers with zero ones and raises a change notification for each; it
        /// runs before HumidityTypes and ComponentItems exist, so overrides cannot use them.
        /// </summary>
        protected virtual void Init()
        {
            DensityZeroW = new WrapperNumber<float>(0);
            HumidityW = new WrapperNumber<float>(0);
            HumidityPW = new WrapperNumber<float>(0);
            HumidityTW = new WrapperNumber<float>(0);
            TemperatureConstW = new WrapperNumber<float>(0);
            PressureConstW = new WrapperNumber<float>(0);
        }

        protected abstract ushort GetId();

        protected abstract IEnumerable<ComponentModel> GetComponents();

        public abstract float Calculate();

        /// <summary>
        /// Needs ComponentItems set. Fractions 0.5, 0.3 and 0.25 give 1.05 and mark the sum
        /// invalid; a sum of exactly 1 still counts as valid, though float rounding can push a
        /// nominal 1 just above it.
        /// </summary>
        protected void FractionChanged()
        {
            FractionSum = ComponentItems.Sum(e => e.Fraction);
            IsValidFractionSum = FractionSum <= 1;
        }

        /// <summary>
        /// Builds a fresh instance of each of the five methods on every call, in this fixed order.
        /// </summary>
        internal static IEnumerable<IMethod> Create()
        {
            return new IMethod[]
            {
                new MR113Method(),
                new MR118Method(),
                new MR273Method(),
                new SoundSpeedAirMethod900(),
                new SoundSpeedAirMethod(),
            };
        }
    }
}
