/*
 * Backs a WPF settings page for a gas solver on a Modbus device. It reads the solver registers
 * into a SolverSettingsDto through a GasPitotManager, shows them as bindable properties, and
 * writes them back after a confirmation and an operative-mode check. A license bitmask read from
 * the device decides which volume calculation methods can be chosen. The chosen method decides
 * which gas components appear in the composition table and which parameter groups are visible.
 * Changing the method or the mass flag rebuilds the table and rereads twelve calculated values;
 * Activated builds the manager and fills the form, and Deactivated resets state and disposes the
 * manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Prism.Commands;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.Serialize;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Extensions;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Managers;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Notification;
using Device = Telecom.Flowmeter.BusinessAccess.Enums.RegisterCodeEnum;
using SolverConst = Telecom.Flowmeter.Common.Const.SolverConst;
using Resources = Telecom.Flowmeter.Modules.DeviceSettings.Properties.Resources;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver
{
    /// <summary>
    /// The manager, the commands and the device identity exist only between Activated and
    /// Deactivated. InitFormDefaults and LoadCalcResult use blocking register reads, and Activated
    /// runs them inside a dispatcher call.
    /// </summary>
    internal sealed class GasPitotViewModel : ActiveAwareDecorator
    {
        /// <summary>
        /// Text typed by the user; ActivateMethodsExecute encodes it and writes it to the password
        /// register.
        /// </summary>
        private string _Password;
        private DeviceIdentModel _deviceIdent;
        /// <summary>
        /// These three flags are set only by ChangeComponentVisibility, from the selected volume
        /// calculation method.
        /// </summary>
        private System.Windows.Visibility _isVisibilityPrimaryParam;
        private System.Windows.Visibility _isVisibilitySecondaryParam;
        private System.Windows.Visibility _isVisibilityTertiaryParam;
        /// <summary>
        /// Each component field holds the same GasComposition object that the composition table
        /// lists, so editing a row changes the value GetProperty later writes.
        /// CreateCompositionTable replaces every one with a new object that keeps the old fraction,
        /// and Deactivated sets them to null.
        /// </summary>
        private GasComposition _fractionCh4;
        private GasComposition _fractionC2H6;
        private GasComposition _fractionC3H8;
        private GasComposition _fractionC4H10I;
        private GasComposition _fractionC4H10N;
        private GasComposition _fractionC5H12I;
        private GasComposition _fractionC5H12N;
        private GasComposition _fractionC6H14;
        private GasComposition _fractionC7H16;
        private GasComposition _fractionC8H18;
        private GasComposition _fractionO2;
        private GasComposition _fractionN2;
        private GasComposition _fractionHe;
        private GasComposition _fractionH2;
        private GasComposition _fractionAr;
        private GasComposition _fractionCo2;
        private GasComposition _fractionCo;
        private GasComposition _fractionC2H4;
        private GasComposition _fractionNh3;
        private GasComposition _fractionH2S;
        /// <summary>
        /// Unlike the other components, this one is never filled from device or file data.
        /// CreateCompositionTable recreates it with fraction 1 each time, and GetProperty does not
        /// send it.
        /// </summary>
        private GasComposition _fractionH2O;
        /// <summary>
        /// Replaced as a whole by LoadCalcResult, edited field by field by SetProperty and read by
        /// GetProperty; null after Deactivated.
        /// </summary>
        public CalcResult _calcResult;
        /// <summary>
        /// Built once per activation in InitFormDefaults. The getters of HumidityType,
        /// TemperatureSource and VolumeCalcMethod report null while their list is null or lacks the
        /// stored value.
        /// </summary>
        private ObservableCollection<ItemDescriptor<ushort>> _HumidityTypes;
        private ObservableCollection<ItemDescriptor<ushort>> _TemperatureSources;
        private ObservableCollection<ItemDescriptor<ushort>> _PressureSources;
        /// <summary>
        /// One checked entry per SolverConst.GOST method plus a trailing hydrocarbon entry,
        /// refilled by LoadMethodGetDevice from the license bitmask.
        /// </summary>
        private ObservableCollection<CheckedListItem> _AvailablePresentationObjects;
        /// <summary>
        /// Only the licensed methods, each with Value equal to its index in SolverConst.GOST.
        /// </summary>
        private ObservableCollection<ItemDescriptor<ushort>> _VolumeCalcMethods;
        /// <summary>
        /// The subset of component objects shown for the current method, rebuilt by
        /// CreateCompositionTable.
        /// </summary>
        private List<GasComposition> _GasCompositionItems;
        private uint? _LicenseMethod;
        /// <summary>
        /// Raw stored method; the VolumeCalcMethod getter hides it when it is not licensed.
        /// </summary>
        private ushort? _VolumeCalcMethod;
        private bool? _MassCalcByHydroCarbon;
        private bool _IsEnableHydroCarbon;
        private ushort? _HumidityType;
        private float _Humidity;
        private float _HumidityP;
        private float _HumidityT;
        private float _DensityZero;
        private float _Calorific;
        private float _Density;
        private float _Compressibility;
        private float _DensityConst;
        private float _Viscosity;
        private ushort? _TemperatureSource;
        /// <summary>
        /// Stores a position in PressureSources, not the device code: code 5 is kept as 2, and
        /// GetProperty maps it back.
        /// </summary>
        private ushort? _PressureSource;
        private float _TemperatureConst;
        private float _PressureConst;
        private float _AmbientPressure;
        private float _KappaConst;
        private float _CalcDensityZero;
        private float _CalcDensity;
        private float _DryCoefficient;
        /// <summary>
        /// Sum of the fractions of the listed components only.
        /// </summary>
        private float _FractionSum;
        /// <summary>
        /// Empty unless a mass flag and a licensed method are both chosen; see
        /// UpdateCalcMethodInformation.
        /// </summary>
        private string _MassCalcMethodInformation;
        private bool _CanActivateMethods;

        /// <summary>
        /// Created in Activated after InitFormDefaults and set to null in Deactivated, so they are
        /// null while the form is first filled.
        /// </summary>
        private DelegateCommand _LoadGasCompositionCommand;
        private DelegateCommand _SaveGasCompositionCommand;
        private DelegateCommand _ClearGasCompositionCommand;
        private DelegateCommand _ActivateMethodsCommand;

        /// <summary>
        /// Only passes the services to the base; the manager and commands stay null until Activated
        /// runs.
        /// </summary>
        public GasPitotViewModel(IModbus modbusService, ILogger logger, INotificationService notificationService)
            : base(modbusService, notificationService, logger)
        {
        }

        #region Properties

        public string Password
        {
            get => _Password;
            set => SetProperty(ref _Password, value);
        }

        public bool CanActivateMethods
        {
            get => _CanActivateMethods;
            set => SetProperty(ref _CanActivateMethods, value);
        }
        /// <summary>
        /// The getter reads through the list. With HumidityTypes holding 0, 1 and 2, a stored 3
        /// reads as null, and every value reads as null before InitFormDefaults builds the list.
        /// The setter stores the raw value either way.
        /// </summary>
        public ushort? HumidityType
        {
            get => HumidityTypes?.Any(e => e.Value == _HumidityType) != true ? null : _HumidityType;
            set => SetProperty(ref _HumidityType, value);
        }

        public float Humidity
        {
            get => _Humidity;
            set => SetProperty(ref _Humidity, value);
        }

        public float HumidityP
        {
            get => _HumidityP;
            set => SetProperty(ref _HumidityP, value);
        }

        public float HumidityT
        {
            get => _HumidityT;
            set => SetProperty(ref _HumidityT, value);
        }

        public float DensityZero
        {
            get => _DensityZero;
            set => SetProperty(ref _DensityZero, value);
        }

        public float Calorific
        {
            get => _Calorific;
            set => SetProperty(ref _Calorific, value);
        }

        public float Density
        {
            get => _Density;
            set => SetProperty(ref _Density, value);
        }

        public float Compressibility
        {
            get => _Compressibility;
            set => SetProperty(ref _Compressibility, value);
        }

        public float DensityConst
        {
            get => _DensityConst;
            set => SetProperty(ref _DensityConst, value);
        }

        public float Viscosity
        {
            get => _Viscosity;
            set => SetProperty(ref _Viscosity, value);
        }

        public ushort? TemperatureSource
        {
            // Same filtering as HumidityType, against the codes 0, 1 and 2.
            get => TemperatureSources?.Any(e => e.Value == _TemperatureSource) != true ? null : _TemperatureSource;
            set => SetProperty(ref _TemperatureSource, value);
        }

        /// <summary>
        /// No membership check here, since the value is already a list position produced by
        /// SetPressureSourceSelectIndex.
        /// </summary>
        public ushort? PressureSource
        {
            get => _PressureSource;
            set => SetProperty(ref _PressureSource, value);
        }

        public float TemperatureConst
        {
            get => _TemperatureConst;
            set => SetProperty(ref _TemperatureConst, value);
        }

        public float PressureConst
        {
            get => _PressureConst;
            set => SetProperty(ref _PressureConst, value);
        }

        public float AmbientPressure
        {
            get => _AmbientPressure;
            set => SetProperty(ref _AmbientPressure, value);
        }

        public float KappaConst
        {
            get => _KappaConst;
            set => SetProperty(ref _KappaConst, value);
        }


        public float CalcDensityZero
        {
            get => _CalcDensityZero;
            set => SetProperty(ref _CalcDensityZero, value);
        }

        public float CalcDensity
        {
            get => _CalcDensity;
            set => SetProperty(ref _CalcDensity, value);
        }

        public float DryCoefficient
        {
            get => _DryCoefficient;
            set => SetProperty(ref _DryCoefficient, value);
        }

        public float FractionSum
        {
            get => _FractionSum;
            set => SetProperty(ref _FractionSum, value);
        }

        public string MassCalcMethodInformation
        {
            get => _MassCalcMethodInformation;
            set => SetProperty(ref _MassCalcMethodInformation, value);
        }

        public List<GasComposition> GasCompositionItems
        {
            get => _GasCompositionItems;
            set => SetProperty(ref _GasCompositionItems, value);
        }

        public uint? LicenseMethod
        {
            get => _LicenseMethod;
            set => SetProperty(ref _LicenseMethod, value);
        }

        public ushort? VolumeCalcMethod
        {
            // A method whose bit is not set in the license mask reads as null, which
            // CreateCompositionTable then treats as 0 and ChangeComponentVisibility as no match.
            get => VolumeCalcMethods?.Any(e => e.Value == _VolumeCalcMethod) != true ? null : _VolumeCalcMethod;
            set
            {
                SetProperty(ref _VolumeCalcMethod, value);
                // This runs even when SetProperty finds the value unchanged, so reassigning the
                // same method still rebuilds the table and rereads the calculated values from the
                // device.
                UpdateCalcMethodInformation();
            }
        }

        public bool? MassCalcByHydroCarbon
        {
            get => _MassCalcByHydroCarbon;
            set
            {
                SetProperty(ref _MassCalcByHydroCarbon, value);
                // As with VolumeCalcMethod, every assignment reaches UpdateCalcMethodInformation,
                // which needs both values set before it does anything.
                UpdateCalcMethodInformation();
            }
        }

        /// <summary>
        /// Set to true by LoadMethodGetDevice when bit 31 of the mask is set; no code in this class
        /// sets it back to false.
        /// </summary>
        public bool IsEnableHydroCarbon
        {
            get => _IsEnableHydroCarbon;
            set => SetProperty(ref _IsEnableHydroCarbon, value);
        }

        public CalcResult CalcResult
        {
            get => _calcResult;
            set => SetProperty(ref _calcResult, value);
        }

        public ObservableCollection<CheckedListItem> AvailablePresentationObjects
        {
            get => _AvailablePresentationObjects;
            set => SetProperty(ref _AvailablePresentationObjects, value);
        }

        public ObservableCollection<ItemDescriptor<ushort>> VolumeCalcMethods
        {
            get => _VolumeCalcMethods;
            set => SetProperty(ref _VolumeCalcMethods, value);
        }

        public ObservableCollection<ItemDescriptor<ushort>> HumidityTypes
        {
            get => _HumidityTypes;
            set => SetProperty(ref _HumidityTypes, value);
        }

        public ObservableCollection<ItemDescriptor<ushort>> TemperatureSources
        {
            get => _TemperatureSources;
            set => SetProperty(ref _TemperatureSources, value);
        }

        public ObservableCollection<ItemDescriptor<ushort>> PressureSources
        {
            get => _PressureSources;
            set => SetProperty(ref _PressureSources, value);
        }

        /// <summary>
        /// Primary, secondary and tertiary groups are shown depending on the selected method; see
        /// ChangeComponentVisibility.
        /// </summary>
        public System.Windows.Visibility IsVisibilityPrimaryParam
        {
            get => _isVisibilityPrimaryParam;
            set => SetProperty(ref _isVisibilityPrimaryParam, value);
        }

        public System.Windows.Visibility IsVisibilitySecondaryParam
        {
            get => _isVisibilitySecondaryParam;
            set => SetProperty(ref _isVisibilitySecondaryParam, value);
        }

        public System.Windows.Visibility IsVisibilityTertiaryParam
        {
            get => _isVisibilityTertiaryParam;
            set => SetProperty(ref _isVisibilityTertiaryParam, value);
        }

        #endregion Properties

        #region Solver properties

        /// <summary>
        /// Created with a status callback in Activated, disposed and set to null in Deactivated.
        /// </summary>
        private GasPitotManager SolverDeviceManager { get; set; }

        #endregion

        #region Solver command properties

        /// <summary>
        /// Shows an open dialog and applies a .cmg file through SetProperty.
        /// </summary>
        public DelegateCommand LoadGasCompositionCommand
        {
            get => _LoadGasCompositionCommand;
            set => SetProperty(ref _LoadGasCompositionCommand, value);
        }

        /// <summary>
        /// Writes the full settings from GetProperty to a .cmg file.
        /// </summary>
        public DelegateCommand SaveGasCompositionCommand
        {
            get => _SaveGasCompositionCommand;
            set => SetProperty(ref _SaveGasCompositionCommand, value);
        }

        /// <summary>
        /// Sets only the fractions of the listed components to zero.
        /// </summary>
        public DelegateCommand ClearGasCompositionCommand
        {
            get => _ClearGasCompositionCommand;
            set => SetProperty(ref _ClearGasCompositionCommand, value);
        }

        /// <summary>
        /// Writes the password register and reloads the licensed methods.
        /// </summary>
        public DelegateCommand ActivateMethodsCommand
        {
            get => _ActivateMethodsCommand;
            set => SetProperty(ref _ActivateMethodsCommand, value);
        }

        #endregion

        #region CommandMethods

        /// <summary>
        /// Unlocks solver methods: the password is written to its register, the license bitmask is
        /// read back, and the method lists are rebuilt from it. A null or empty password returns
        /// without any message.
        /// </summary>
        private async void ActivateMethodsExecute()
        {
            if (string.IsNullOrEmpty(Password))
                return;

            // A null register here fails on the next line; InitFormDefaults sets
            // CanActivateMethods to true only when this register is found.
            var currentDevice = ModbusService.GetRegisterByCode(Device.PasswordSolver);
            // Each Modbus register holds two bytes, so NumberOfPoint 8 gives a 16-byte field.
            var maxCountByte = currentDevice.NumberOfPoint * 2;

            byte[] baPassword = ModbusConverter.Encoding.GetBytes(Password);
            // The encoded password is padded with zero bytes to the register size: a 5-byte
            // password in a 16-byte field gets 11 zeros. A password longer than the field gives a
            // negative length and the allocation throws.
            baPassword = baPassword.Concat(new byte[maxCountByte - baPassword.Length]).ToArray();

            var result = await ModbusService.WriteRegisterAsync(register: currentDevice, newValue: baPassword);
            if (result.IsSuccess)
            {
                // The license is read again after the write so newly unlocked bits show without
                // reopening the page.
                var resultGetDevice = await ModbusService.ReadHoldingRegisterAsync(register: ModbusService.GetRegisterByCode(Device.LicenseSolver));
                uint test;
                if (resultGetDevice.IsSuccess)
                {
                    // The raw value is converted by its declared register type and cast to uint
                    // for use as a bitmask.
                    test = (uint)resultGetDevice.Result.Value.Convert(resultGetDevice.Result.RegisterSystemType);
                }
                else
                {
                    // Here the password write succeeded but the reread failed; the method lists
                    // keep their previous content.
                    NotificationService.ShowError(Resources.FailedInstalledMethods, true);
                    return;
                }

                // VolumeCalcMethods is cleared and refilled, so a selected method that is not in
                // the new mask reads as null afterwards.
                LoadMethodGetDevice(test);

                NotificationService.ShowSuccess(Resources.MethodsActivated, true);
            }
            else
            {
                NotificationService.ShowError(Resources.MethodsNotActivated, true);
            }
        }
        /// <summary>
        /// Fills the form on activation. The order matters: the license lists must exist before the
        /// method is set, the pressure list before its index is converted, and the composition
        /// objects before their fractions are written.
        /// </summary>
        private void InitFormDefaults()
        {
            var deviceSettings = new SolverSettingsDto();
            // Blocks until the async register read finishes. On failure the method returns early,
            // leaving the option lists null and the form empty.
            if (!Task.Run(() => SolverDeviceManager.ReadRegisters(deviceSettings)).Result)
                return;

            // A failed license read leaves the mask at 0, so no method is licensed and only the
            // hydrocarbon entry is added.
            uint test = 0;
            var licenseResult = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.LicenseSolver));
            if (licenseResult.IsSuccess)
            {
                test = (uint)licenseResult.Result.Value.Convert(licenseResult.Result.RegisterSystemType);
            }

            // LoadMethodGetDevice clears these collections, so they must be created first.
            AvailablePresentationObjects = new ObservableCollection<CheckedListItem>();
            VolumeCalcMethods = new ObservableCollection<ItemDescriptor<ushort>>();
            LoadMethodGetDevice(test);

            // A stored 1 maps to true and any other code to false. It is set before the method, so
            // its update returns early on the still-null method; the VolumeCalcMethod assignment
            // then runs the full rebuild against the filled license list.
            MassCalcByHydroCarbon = deviceSettings.MassCalcMethod == 1 ? true : false;
            VolumeCalcMethod = deviceSettings.VolumeCalcMethod;

            // The list values are the device codes for humidity type: 0, 1 and 2.
            HumidityTypes = new ObservableCollection<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(name: Resources.HumidityTypeAbsolute, value: 0),
                new ItemDescriptor<ushort>(name: Resources.HumidityTypeRelative, value: 1),
                new ItemDescriptor<ushort>(name: Resources.MolarFraction, value: 2),
            };
            // Temperature source codes 0 for a constant and 1 or 2 for the two sensors.
            TemperatureSources = new ObservableCollection<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(name: Resources.Constant, value: 0),
                new ItemDescriptor<ushort>(name: string.Format(Resources.TemperatureSensor2, 1), value: 1),
                new ItemDescriptor<ushort>(name: string.Format(Resources.TemperatureSensor2, 2), value: 2),
            };
            // The codes are 1, 2 and 5 at positions 0, 1 and 2. PressureSource stores the
            // position, so the order of these entries is part of the stored state.
            PressureSources = new ObservableCollection<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(name: Resources.OverPressureSensor, value: 1),
                new ItemDescriptor<ushort>(name: Resources.AbsolutePressureSensorPito, value: 2),
                new ItemDescriptor<ushort>(name: Resources.Constant, value: 5),
            };

            // Rebuilt again here so the table reflects the current method; existing fractions are
            // carried over.
            CreateCompositionTable();
            ChangeComponentVisibility();

            HumidityType = deviceSettings.HumidityType;
            Humidity = deviceSettings.Humidity;
            HumidityP = deviceSettings.HumidityP;
            HumidityT = deviceSettings.HumidityT;
            DensityZero = deviceSettings.DensityZero;
            Calorific = deviceSettings.Calorific;
            Density = deviceSettings.Density;
            Compressibility = deviceSettings.Compressibility;
            DensityConst = deviceSettings.DensityConst;
            Viscosity = deviceSettings.Viscosity;
            TemperatureSource = deviceSettings.TemperatureSource;
            // Converts the device code to a list position, for example 2 to 1; an unknown code
            // gives null.
            PressureSource = SetPressureSourceSelectIndex(deviceSettings.PressureSource);
            TemperatureConst = deviceSettings.TemperatureConst;
            PressureConst = deviceSettings.PressureConst;
            AmbientPressure = deviceSettings.AmbientPressure;
            KappaConst = deviceSettings.KappaConst;
            CalcDensityZero = deviceSettings.CalcDensityZero;
            CalcDensity = deviceSettings.CalcDensity;
            DryCoefficient = deviceSettings.DryCoefficient;

            // Written after CreateCompositionTable into the objects the table already holds, so
            // the rows show these values; the H2O entry is not set.
            _fractionCh4.Fraction = deviceSettings.FractionCH4;
            _fractionC2H6.Fraction = deviceSettings.FractionC2H6;
            _fractionC3H8.Fraction = deviceSettings.FractionC3H8;
            _fractionC4H10I.Fraction = deviceSettings.FractionC4H10i;
            _fractionC4H10N.Fraction = deviceSettings.FractionC4H10n;
            _fractionC5H12I.Fraction = deviceSettings.FractionC5H12i;
            _fractionC5H12N.Fraction = deviceSettings.FractionC5H12n;
            _fractionC6H14.Fraction = deviceSettings.FractionC6H14;
            _fractionC7H16.Fraction = deviceSettings.FractionC7H16;
            _fractionC8H18.Fraction = deviceSettings.FractionC8H18;
            _fractionO2.Fraction = deviceSettings.FractionO2;
            _fractionN2.Fraction = deviceSettings.FractionN2;
            _fractionHe.Fraction = deviceSettings.FractionHe;
            _fractionH2.Fraction = deviceSettings.FractionH2;
            _fractionAr.Fraction = deviceSettings.FractionAr;
            _fractionCo2.Fraction = deviceSettings.FractionCO2;
            _fractionCo.Fraction = deviceSettings.FractionCO;
            _fractionC2H4.Fraction = deviceSettings.FractionC2H4;
            _fractionNh3.Fraction = deviceSettings.FractionNH3;
            _fractionH2S.Fraction = deviceSettings.FractionH2S;

            // Reads the twelve calculated values again after all settings are applied.
            LoadCalcResult();

            // CanActivateMethods changes only while connected, and then becomes true only if the
            // password register is defined.
            if (ModbusService.IsConnected)
                CanActivateMethods = (ModbusService.GetRegisterByCode(Device.PasswordSolver) != null) ? true : false;
        }

        /// <summary>
        /// Returns the position of the entry whose Value matches, not the value itself: code 1
        /// gives 0, 2 gives 1, 5 gives 2, and 3 gives null.
        /// </summary>
        private ushort? SetPressureSourceSelectIndex(ushort Pressure)
        {
            try
            {
                for (int i = 0; i < PressureSources.Count; i++)
                    if (PressureSources[i].Value == Pressure)
                        return (ushort)i;
            }
            catch
            {
                // Reached when PressureSources is null, for example if this runs before
                // InitFormDefaults builds the list.
                return null;
            }
            return null;
        }

        /// <summary>
        /// Bit i of the mask licenses method i of SolverConst.GOST. A mask of 5, binary 101, checks
        /// methods 0 and 2 and adds them to VolumeCalcMethods with Values 0 and 2.
        /// </summary>
        private void LoadMethodGetDevice(uint test)
        {
            // Both lists are refilled from scratch, so a method missing from the new mask
            // disappears from them.
            AvailablePresentationObjects.Clear();
            VolumeCalcMethods.Clear();
            for (ushort i = 0; i < SolverConst.GOST.Count; i++)
            {
                AvailablePresentationObjects.Add(new CheckedListItem()
                {
                    Id = i,
                    Name = SolverConst.GOST[i],
                    IsChecked = test.IsBitSet(i),
                });

                if (test.IsBitSet(i))
                {
                    VolumeCalcMethods.Add(new ItemDescriptor<ushort>(SolverConst.GOST[i], i));
                }
            }

            // Bit 31 is the hydrocarbon flag, separate from the GOST method bits.
            if (test.IsBitSet(31))
                IsEnableHydroCarbon = true;
            // The hydrocarbon entry is always added last, with an Id of GOST.Count + 1, one past
            // the next free index.
            AvailablePresentationObjects.Add(new CheckedListItem()
            {
                Id = SolverConst.GOST.Count + 1,
                Name = Resources.Hydrocarbon,
                IsChecked = IsEnableHydroCarbon,
            });
        }

        /// <summary>
        /// Makes twelve blocking register reads, each converted to float, and replaces CalcResult
        /// with the new object.
        /// </summary>
        private void LoadCalcResult()
        {
            try
            {
                // The whole object is built before the assignment, so an exception from any read
                // or conversion leaves the previous CalcResult, possibly null, in place.
                CalcResult = new CalcResult()
                {
                    CompressibilityFactor = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.ZFactorCalc)).Result.Value.Convert<float>(),
                    CompressibilityFactorNorm = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.ZFactorNorm)).Result.Value.Convert<float>(),
                    CompressibilityRatio = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.ΜY)).Result.Value.Convert<float>(),
                    DensityNormMethod = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.Mρn1, "Mp1")).Result.Value.Convert<float>(),
                    Kappa = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.K)).Result.Value.Convert<float>(),
                    DynViscosity = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.DynViscosity)).Result.Value.Convert<float>(),
                    VosCalc = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.Vos)).Result.Value.Convert<float>(),
                    MolarMass = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.MolarMass)).Result.Value.Convert<float>(),
                    DensityOc = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.DensityOc)).Result.Value.Convert<float>(),
                    FlowRateMass = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.FlowRateMass, "Mp1")).Result.Value.Convert<float>(),
                    Temperature = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.Temperature)).Result.Value.Convert<float>(),
                    Pressure = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.Pressure)).Result.Value.Convert<float>(),
                };
            }
            catch (Exception)
            {
                // Only the notification is shown; no value is updated.
                NotificationService.ShowError(Resources.FailedReadFromDevice, true);
            }
        }

        /// <summary>
        /// Copies settings from another view model of the same type and throws for any other type.
        /// The fractions are copied into this model's own composition objects and list.
        /// </summary>
        public override void CopyDataFrom(BaseSettingsViewModel viewModel)
        {
            // Any other view model type throws ArgumentException.
            if (!(viewModel is GasPitotViewModel model))
                throw new ArgumentException();

            LicenseMethod = model.LicenseMethod;
            // VolumeCalcMethod and MassCalcByHydroCarbon each trigger UpdateCalcMethodInformation,
            // which can rebuild the table from this instance's current fractions. The table is
            // then rebuilt below from the source model's fractions.
            VolumeCalcMethod = model.VolumeCalcMethod;
            MassCalcByHydroCarbon = model.MassCalcByHydroCarbon;
            HumidityType = model.HumidityType;
            Humidity = model.Humidity;
            HumidityP = model.HumidityP;
            HumidityT = model.HumidityT;
            DensityZero = model.DensityZero;
            Calorific = model.Calorific;
            Density = model.Density;
            Compressibility = model.Compressibility;
            DensityConst = model.DensityConst;
            Viscosity = model.Viscosity;
            TemperatureSource = model.TemperatureSource;
            // The position is copied directly, which relies on both instances building
            // PressureSources with the same three entries in the same order.
            PressureSource = model.PressureSource;
            TemperatureConst = model.TemperatureConst;
            PressureConst = model.PressureConst;
            AmbientPressure = model.AmbientPressure;
            KappaConst = model.KappaConst;
            CalcDensityZero = model.CalcDensityZero;
            CalcDensity = model.CalcDensity;
            DryCoefficient = model.DryCoefficient;
            // This list is replaced by CreateCompositionTable below.
            GasCompositionItems = model.GasCompositionItems;

            // Until CreateCompositionTable runs, these fields point to the source model's objects;
            // it then reads their fractions into new objects.
            _fractionCh4 = model._fractionCh4;
            _fractionC2H6 = model._fractionC2H6;
            _fractionC3H8 = model._fractionC3H8;
            _fractionC4H10I = model._fractionC4H10I;
            _fractionC4H10N = model._fractionC4H10N;
            _fractionC5H12I = model._fractionC5H12I;
            _fractionC5H12N = model._fractionC5H12N;
            _fractionC6H14 = model._fractionC6H14;
            _fractionC7H16 = model._fractionC7H16;
            _fractionC8H18 = model._fractionC8H18;
            _fractionO2 = model._fractionO2;
            _fractionN2 = model._fractionN2;
            _fractionHe = model._fractionHe;
            _fractionH2 = model._fractionH2;
            _fractionAr = model._fractionAr;
            _fractionCo2 = model._fractionCo2;
            _fractionCo = model._fractionCo;
            _fractionC2H4 = model._fractionC2H4;
            _fractionNh3 = model._fractionNh3;
            _fractionH2S = model._fractionH2S;
            // The table is chosen by this instance's copied VolumeCalcMethod, and the new objects
            // get this instance's FractionChanged handler.
            CreateCompositionTable();

            // The base copy runs last, after all solver fields are set.
            base.CopyDataFrom(viewModel);
        }

        /// <summary>
        /// Rebuilds the composition table, the visibility flags and the calculated values, and
        /// fills the info text when both selections are valid.
        /// </summary>
        private void UpdateCalcMethodInformation()
        {
            // Cleared first, so every early return leaves the text empty but keeps the current
            // table.
            MassCalcMethodInformation = string
                .Empty;

            if (MassCalcByHydroCarbon == null)
                return;

            // The getter already gives null when VolumeCalcMethods is null, so the list is always
            // built when the next check runs.
            if (VolumeCalcMethod == null)
                return;

            // An empty license list makes All true, so nothing is rebuilt when no method is
            // licensed.
            if (VolumeCalcMethods.All(e => e.Value != _VolumeCalcMethod))
                return;

            // The table is built before visibility and results, which depend only on the method
            // and on the device.
            CreateCompositionTable();
            ChangeComponentVisibility();
            LoadCalcResult();

            // The text names the hydrocarbon method when the flag is true; otherwise it names the
            // chosen GOST method, for example the name at index 2 when method 2 is selected.
            MassCalcMethodInformation = string.Format(Resources.SolverMassCalcInformation,
                MassCalcByHydroCarbon.Value
                    ? Resources.SolverMassCalcMethodHydroCarbon
                    : VolumeCalcMethods.First(e => e.Value == _VolumeCalcMethod).Name);
        }

        /// <summary>
        /// Any exception during the read or the update is turned into false.
        /// </summary>
        private async Task<bool> GetDataFromDeviceExecute()
        {
            try
            {
                var deviceSettings = new SolverSettingsDto();
                if (!await SolverDeviceManager.ReadRegisters(deviceSettings))
                    return false;

                // SetProperty copies the DTO's calculated values into CalcResult, and
                // LoadCalcResult then replaces them with direct reads.
                SetProperty(deviceSettings);

                LoadCalcResult();

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Adds the error notification when the read fails; on success nothing is shown.
        /// </summary>
        public override async Task<bool> GetDataFromDevice()
        {
            if (await GetDataFromDeviceExecute())
            {
                return true;
            }

            NotificationService.ShowError(Resources.ErrorReadFromDevice, true);
            return false;
        }

        /// <summary>
        /// Applies a settings DTO from the device or from a file. The method is set first so the
        /// table is rebuilt before the fractions are written into its objects.
        /// </summary>
        private void SetProperty(SolverSettingsDto data)
        {
            VolumeCalcMethod = data.VolumeCalcMethod;
            // A code of 1 maps to true and any other code to false.
            MassCalcByHydroCarbon = data.MassCalcMethod == 1 ? true : false;
            HumidityType = data.HumidityType;
            Humidity = data.Humidity;
            HumidityP = data.HumidityP;
            HumidityT = data.HumidityT;
            DensityZero = data.DensityZero;
            Calorific = data.Calorific;
            Density = data.Density;
            Compressibility = data.Compressibility;
            DensityConst = data.DensityConst;
            Viscosity = data.Viscosity;
            TemperatureSource = data.TemperatureSource;
            // Converts the device code to a position in PressureSources.
            PressureSource = SetPressureSourceSelectIndex(data.PressureSource);
            TemperatureConst = data.TemperatureConst;
            PressureConst = data.PressureConst;
            AmbientPressure = data.AmbientPressure;
            KappaConst = data.KappaConst;
            CalcDensityZero = data.CalcDensityZero;
            CalcDensity = data.CalcDensity;
            DryCoefficient = data.DryCoefficient;

            _fractionCh4.Fraction = data.FractionCH4;
            _fractionC2H6.Fraction = data.FractionC2H6;
            _fractionC3H8.Fraction = data.FractionC3H8;
            _fractionC4H10I.Fraction = data.FractionC4H10i;
            _fractionC4H10N.Fraction = data.FractionC4H10n;
            _fractionC5H12I.Fraction = data.FractionC5H12i;
            _fractionC5H12N.Fraction = data.FractionC5H12n;
            _fractionC6H14.Fraction = data.FractionC6H14;
            _fractionC7H16.Fraction = data.FractionC7H16;
            _fractionC8H18.Fraction = data.FractionC8H18;
            _fractionO2.Fraction = data.FractionO2;
            _fractionN2.Fraction = data.FractionN2;
            _fractionHe.Fraction = data.FractionHe;
            _fractionH2.Fraction = data.FractionH2;
            _fractionAr.Fraction = data.FractionAr;
            _fractionCo2.Fraction = data.FractionCO2;
            _fractionCo.Fraction = data.FractionCO;
            _fractionC2H4.Fraction = data.FractionC2H4;
            _fractionNh3.Fraction = data.FractionNH3;
            _fractionH2S.Fraction = data.FractionH2S;

            // The fields are written in place; CalcResult is created here when an earlier
            // LoadCalcResult left it unset.
            if (CalcResult == null) CalcResult = new CalcResult();
            CalcResult.CompressibilityFactor = data.CompressibilityFactor;
            CalcResult.CompressibilityFactorNorm = data.CompressibilityFactorNorm;
            CalcResult.CompressibilityRatio = data.CompressibilityRatio;
            CalcResult.DensityNormMethod = data.DensityNormMethod;
            CalcResult.Kappa = data.Kappa;
            CalcResult.DynViscosity = data.DynViscosity;
            CalcResult.VosCalc = data.VosСalc;
            CalcResult.MolarMass = data.MolarMass;
            CalcResult.DensityOc = data.DensityOc;
            CalcResult.FlowRateMass = data.FlowRateMass;
            CalcResult.Temperature = data.Temperature;
            CalcResult.Pressure = data.Pressure;
            CalcResult.Temperature = data.Temperature;
        }

        /// <summary>
        /// Writes the form to the device. The device is written only after a valid form, a Yes
        /// answer and a nonzero operative mode.
        /// </summary>
        public override async Task<bool> PutDataToDevice()
        {
            // An invalid form returns false without asking the user.
            if (!IsValid)
                return false;
            // Both No and Cancel throw an InvalidOperationException carrying the cancel text, so
            // the caller sees an exception rather than false.
            if (System.Windows.MessageBox.Show(
                    Resources.MessageConfirmWriteAction,
                    Resources.TitleConfirmWriteAction,
                    System.Windows.MessageBoxButton.YesNoCancel,
                    System.Windows.MessageBoxImage.Question) !=
                System.Windows.MessageBoxResult.Yes)
            {
                throw new InvalidOperationException(Resources.Cancel);
            }

            // Built before the mode check, so a null required selection fails here before any
            // register is read.
            var data = GetProperty();

            var operativeModeResult = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(Device.OperativeMode));
            if (operativeModeResult.IsSuccess)
            {
                // The value is read as ushort; 0 throws with the message asking to change mode,
                // and nothing is written.
                if (operativeModeResult.Result.Value.Convert<int>(typeof(ushort)) == 0)
                    throw new InvalidOperationException(Resources.ChangeOperativeMode);
            }
            else
            {
                // A failed mode read also throws, again before any write.
                throw new InvalidOperationException(Resources.SystemModeLoadError);
            }

            // A failed write returns false without a notification here.
            if (!await SolverDeviceManager.WriteRegisters(data))
                return false;

            // The calculated values are reread only after a 250 ms delay following a successful
            // write.
            await Task.Delay(250);

            LoadCalcResult();

            return true;
        }

        /// <summary>
        /// Builds the DTO sent to the device and saved to files. MassCalcByHydroCarbon,
        /// HumidityType, TemperatureSource and PressureSource must be set, or the cast or .Value
        /// throws InvalidOperationException; CalcResult and the component fields must not be null.
        /// </summary>
        private SolverSettingsDto GetProperty()
        {
            // A null VolumeCalcMethod is written as 0, the pressure position is mapped back to its
            // code (position 2 gives 5), and MolarMassConst is always 1.
            var data = new SolverSettingsDto
            {
                VolumeCalcMethod = VolumeCalcMethod == null ? (ushort)0 : VolumeCalcMethod.Value,
                MassCalcMethod = (bool)MassCalcByHydroCarbon ? (ushort)1 : (ushort)0,
                HumidityType = HumidityType.Value,
                Humidity = Humidity,
                HumidityP = HumidityP,
                HumidityT = HumidityT,
                DensityZero = DensityZero,
                Calorific = Calorific,
                Density = Density,
                Compressibility = Compressibility,
                DensityConst = DensityConst,
                Viscosity = Viscosity,
                TemperatureSource = TemperatureSource.Value,
                PressureSource = PressureSources[PressureSource.Value].Value,
                TemperatureConst = TemperatureConst,
                PressureConst = PressureConst,
                AmbientPressure = AmbientPressure,
                KappaConst = KappaConst,
                CalcDensityZero = CalcDensityZero,
                CalcDensity = CalcDensity,
                DryCoefficient = DryCoefficient,
                FractionCH4 = _fractionCh4.Fraction,
                FractionC2H6 = _fractionC2H6.Fraction,
                FractionC3H8 = _fractionC3H8.Fraction,
                FractionC4H10i = _fractionC4H10I.Fraction,
                FractionC4H10n = _fractionC4H10N.Fraction,
                FractionC5H12i = _fractionC5H12I.Fraction,
                FractionC5H12n = _fractionC5H12N.Fraction,
                FractionC6H14 = _fractionC6H14.Fraction,
                FractionC7H16 = _fractionC7H16.Fraction,
                FractionC8H18 = _fractionC8H18.Fraction,
                FractionO2 = _fractionO2.Fraction,
                FractionN2 = _fractionN2.Fraction,
                FractionHe = _fractionHe.Fraction,
                FractionH2 = _fractionH2.Fraction,
                FractionAr = _fractionAr.Fraction,
                FractionCO2 = _fractionCo2.Fraction,
                FractionCO = _fractionCo.Fraction,
                FractionC2H4 = _fractionC2H4.Fraction,
                FractionNH3 = _fractionNh3.Fraction,
                FractionH2S = _fractionH2S.Fraction,
                MolarMassConst = 1,

                CompressibilityFactor = CalcResult.CompressibilityFactor,
                CompressibilityFactorNorm = CalcResult.CompressibilityFactorNorm,
                CompressibilityRatio = CalcResult.CompressibilityRatio,
                DensityNormMethod = CalcResult.DensityNormMethod,
                Kappa = CalcResult.Kappa,
                DynViscosity = CalcResult.DynViscosity,
                VosСalc = CalcResult.VosCalc,
                MolarMass = CalcResult.MolarMass,
                DensityOc = CalcResult.DensityOc,
                FlowRateMass = CalcResult.FlowRateMass,
                Temperature = CalcResult.Temperature,
                Pressure = CalcResult.Pressure,
            };

            return data;
        }
        /// <summary>
        /// Wraps ClearGasComposition for the command.
        /// </summary>
        private void ClearGasCompositionExecute()
        {
            ClearGasComposition();
        }

        private void ClearGasComposition()
        {
            // Only listed components are zeroed; components outside the current table keep their
            // fractions, and GetProperty still writes them.
            GasCompositionItems.ForEach(e => { e.Fraction = 0; });
        }

        /// <summary>
        /// Saves the whole DTO from GetProperty, so the file holds every setting and calculated
        /// value, not only the composition.
        /// </summary>
        private void SaveGasCompositionExecute()
        {
            // The default name joins device type, serial number and the current time in
            // dd.MM.yyyy_HHmmss format; _deviceIdent must already be set by Activated.
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                Filter = $"{Resources.FileTypeGasComposition} (*.cmg)|*.cmg",
                FileName =
                    $"GC_{_deviceIdent.DeviceType}_{_deviceIdent.SerialNumber}_{System.DateTime.Now:dd.MM.yyyy_HHmmss}"
            };

            var isDialogOk = dialog.ShowDialog();
            // ShowDialog returns null or false when the user closes or cancels the dialog.
            if (isDialogOk == null || !isDialogOk.Value)
                return;

            try
            {
                // An exception here, including one from GetProperty on a null selection, is logged
                // and shown as a save failure.
                ComponentSerialize.SaveSolverData(dialog.FileName, GetProperty());

                System.Windows.MessageBox.Show(Resources.MessageSavedSuccessfully, 
                    Resources.Save, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                System.Windows.MessageBox.Show(Resources.MessageSaveFailed, 
                    Resources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Loads a .cmg file and applies it like device data.
        /// </summary>
        private void LoadGasCompositionExecute()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                Filter = $"{Resources.FileTypeGasComposition} (*.cmg)|*.cmg"
            };

            var isDialogOk = dialog.ShowDialog();
            if (isDialogOk == null || !isDialogOk.Value)
                return;

            try
            {
                var data = ComponentSerialize.LoadSolverData(dialog.FileName);

                // SetProperty triggers a rebuild through VolumeCalcMethod and then copies the
                // file's calculated values into CalcResult.
                SetProperty(data);

                // This call runs LoadCalcResult again, so the file's calculated values remain only
                // if the device read fails. If the file's method is not licensed, the text is
                // cleared and the table is not rebuilt.
                UpdateCalcMethodInformation();

                System.Windows.MessageBox.Show(Resources.MessageOpenedSuccessfully,
                    Resources.Save, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                System.Windows.MessageBox.Show(Resources.MessageOpenFailed,
                    Resources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Replaces every component object with a new one keeping the previous fraction, or 0 when
        /// the field is null, for example after Deactivated. It then picks the components for the
        /// current method, sums them and subscribes to their changes.
        /// </summary>
        private void CreateCompositionTable()
        {
            _fractionCh4 = new GasComposition
            {
                Name = Resources.FractionCH4,
                Fraction = _fractionCh4 == null ? 0f : _fractionCh4.Fraction,
                Formula = "CH4"
            };

            _fractionC2H6 = new GasComposition
            {
                Name = Resources.FractionC2H6,
                Fraction = _fractionC2H6 == null ? 0f : _fractionC2H6.Fraction,
                Formula = "C2H6"
            };
            _fractionC3H8 = new GasComposition
            {
                Name = Resources.FractionC3H8,
                Fraction = _fractionC3H8 == null ? 0f : _fractionC3H8.Fraction,
                Formula = "C3H8"
            };
            _fractionC4H10I = new GasComposition
            {
                Name = Resources.FractionC4H10i,
                Fraction = _fractionC4H10I == null ? 0f : _fractionC4H10I.Fraction,
                Formula = "i-C4H10"
            };
            _fractionC4H10N = new GasComposition
            {
                Name = Resources.FractionC4H10n,
                Fraction = _fractionC4H10N == null ? 0f : _fractionC4H10N.Fraction,
                Formula = "n-C4H10"
            };
            _fractionC5H12I = new GasComposition
            {
                Name = Resources.FractionC5H12i,
                Fraction = _fractionC5H12I == null ? 0f : _fractionC5H12I.Fraction,
                Formula = "i-C5H12"
            };
            _fractionC5H12N = new GasComposition
            {
                Name = Resources.FractionC5H12n,
                Fraction = _fractionC5H12N == null ? 0f : _fractionC5H12N.Fraction,
                Formula = "n-C5H12"
            };
            _fractionC6H14 = new GasComposition
            {
                Name = Resources.FractionC6H14,
                Fraction = _fractionC6H14 == null ? 0f : _fractionC6H14.Fraction,
                Formula = "C6H14"
            };
            _fractionC7H16 = new GasComposition
            {
                Name = Resources.FractionC7H16,
                Fraction = _fractionC7H16 == null ? 0f : _fractionC7H16.Fraction,
                Formula = "C7H16"
            };
            _fractionC8H18 = new GasComposition
            {
                Name = Resources.FractionC8H18,
                Fraction = _fractionC8H18 == null ? 0f : _fractionC8H18.Fraction,
                Formula = "C8H18"
            };
            _fractionO2 = new GasComposition
            {
                Name = Resources.FractionO2,
                Fraction = _fractionO2 == null ? 0f : _fractionO2.Fraction,
                Formula = "O2"
            };
            _fractionN2 = new GasComposition
            {
                Name = Resources.FractionN2,
                Fraction = _fractionN2 == null ? 0f : _fractionN2.Fraction,
                Formula = "N2"
            };
            _fractionHe = new GasComposition
            {
                Name = Resources.FractionHe,
                Fraction = _fractionHe == null ? 0f : _fractionHe.Fraction,
                Formula = "He"
            };
            _fractionH2 = new GasComposition
            {
                Name = Resources.FractionH2,
                Fraction = _fractionH2 == null ? 0f : _fractionH2.Fraction,
                Formula = "H2"
            };
            _fractionAr = new GasComposition
            {
                Name = Resources.FractionAr,
                Fraction = _fractionAr == null ? 0f : _fractionAr.Fraction,
                Formula = "Ar"
            };
            _fractionCo2 = new GasComposition
            {
                Name = Resources.FractionCO2,
                Fraction = _fractionCo2 == null ? 0f : _fractionCo2.Fraction,
                Formula = "CO2"
            };
            _fractionCo = new GasComposition
            {
                Name = Resources.FractionCO,
                Fraction = _fractionCo == null ? 0f : _fractionCo.Fraction,
                Formula = "CO"
            };
            _fractionC2H4 = new GasComposition
            {
                Name = Resources.FractionC2H4,
                Fraction = _fractionC2H4 == null ? 0f : _fractionC2H4.Fraction,
                Formula = "C2H4"
            };
            _fractionNh3 = new GasComposition
            {
                Name = Resources.FractionNH3,
                Fraction = _fractionNh3 == null ? 0f : _fractionNh3.Fraction,
                Formula = "NH3"
            };
            _fractionH2S = new GasComposition
            {
                Name = Resources.FractionH2S,
                Fraction = _fractionH2S == null ? 0f : _fractionH2S.Fraction,
                Formula = "H2S"
            };
            // The water entry is always recreated with fraction 1, whatever it held before.
            _fractionH2O = new GasComposition
            {
                Name = Resources.FractionH2O,
                Fraction = 1f,
                Formula = "H2O"
            };
            // ReSharper disable once InconsistentNaming
            ushort _VolumeCalcMethod = VolumeCalcMethod ?? 0;
            // The local copy comes from the VolumeCalcMethod getter, so an unlicensed method is
            // switched on as 0. A value with no matching case leaves GasCompositionItems as it
            // was.
            switch (_VolumeCalcMethod)
            {
                case 0:
                    // Method 0 shows no components, so FractionSum becomes 0.
                    GasCompositionItems = new List<GasComposition>();
                    break;
                case 1:
                case 6:
                case 7:
                case 11:
                    // Methods 1, 6, 7 and 11 list only nitrogen and carbon dioxide.
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionN2,
                        _fractionCo2
                    };
                    break;
                case 2:
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionCh4,
                        _fractionC2H6,
                        _fractionC3H8,
                        _fractionC4H10I,
                        _fractionC4H10N,
                        _fractionC5H12I,
                        _fractionC5H12N,
                        _fractionC6H14,
                        _fractionN2,
                        _fractionCo2,
                        _fractionHe,
                        _fractionAr
                    };
                    break;
                case 3:
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionCh4,
                        _fractionC2H6,
                        _fractionC3H8,
                        _fractionC4H10I,
                        _fractionC4H10N,
                        _fractionC5H12I,
                        _fractionC5H12N,
                        _fractionC6H14,
                        _fractionC7H16,
                        _fractionC8H18,
                        _fractionO2,
                        _fractionN2,
                        _fractionHe,
                        _fractionH2,
                        _fractionCo2,
                        _fractionH2S
                    };
                    break;
                case 4:
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionCh4,
                        _fractionC2H6,
                        _fractionC3H8,
                        _fractionC4H10I,
                        _fractionC4H10N,
                        _fractionC5H12I,
                        _fractionC5H12N,
                        _fractionC6H14,
                        _fractionO2,
                        _fractionN2,
                        _fractionHe,
                        _fractionH2,
                        _fractionAr,
                        _fractionCo2,
                        _fractionCo,
                        _fractionC2H4,
                        _fractionNh3,
                        _fractionH2S
                    };
                    break;
                case 5:
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionCh4,
                        _fractionC2H6,
                        _fractionC3H8,
                        _fractionC4H10I,
                        _fractionC4H10N,
                        _fractionC5H12I,
                        _fractionC5H12N,
                        _fractionC6H14,
                        _fractionC7H16,
                        _fractionC8H18,
                        _fractionO2,
                        _fractionN2,
                        _fractionCo2,
                        _fractionH2S
                    };
                    break;
                case 8:
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionH2,
                        _fractionCo2
                    };
                    break;
                case 9:
                case 10:
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionCo2
                    };
                    break;
                case 12:
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionH2O
                    };
                    break;
                case 13:
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionN2,
                        _fractionO2,
                        _fractionAr
                    };
                    break;
                case 14:
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionN2,
                        _fractionO2,
                        _fractionCo2,
                        _fractionNh3,
                        _fractionAr,
                        _fractionH2
                    };
                    break;
            }

            // The sum covers only the listed items: method 1 with N2 at 0.02 and CO2 at 0.01 gives
            // 0.03.
            FractionSum = 0;
            foreach (var item in GasCompositionItems)
            {
                FractionSum += item.Fraction;
            }

            // Handlers go onto the new objects only; the replaced objects are no longer in the
            // list or the fields.
            GasCompositionItems.ForEach(e => { e.FractionChanged += GasComposition_OnFractionChanged; });
        }

        /// <summary>
        /// Collapses all three groups, then shows the primary group for methods 0, 1, 6, 7 and 11,
        /// the secondary for 3 and 5, and the tertiary for 8, 9 and 10.
        /// </summary>
        private void ChangeComponentVisibility()
        {
            IsVisibilityPrimaryParam = System.Windows.Visibility.Collapsed;
            IsVisibilitySecondaryParam = System.Windows.Visibility.Collapsed;
            IsVisibilityTertiaryParam = System.Windows.Visibility.Collapsed;

            // A null method matches no case, so all groups stay collapsed; method 7, for example,
            // shows only the primary group.
            switch (VolumeCalcMethod)
            {
                case 0:
                case 1:
                case 6:
                case 7:
                case 11:
                    IsVisibilityPrimaryParam = System.Windows.Visibility.Visible;
                    break;
            }
            switch (VolumeCalcMethod)
            {
                // These methods, like 2 and any unlisted value, leave the secondary and tertiary
                // groups collapsed.
                case 6:
                case 7:
                case 11:
                case 14:
                case 4:
                case 12:
                case 13:
                    break;
                case 3:
                case 5:
                    IsVisibilitySecondaryParam = System.Windows.Visibility.Visible;
                    break;
                case 8:
                case 9:
                case 10:
                    IsVisibilityTertiaryParam = System.Windows.Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Raised by any listed component whose fraction changes.
        /// </summary>
        private void GasComposition_OnFractionChanged(object sender, System.EventArgs e)
        {
            CalculateCompositionSum();
        }

        private void CalculateCompositionSum()
        {
            // With only the water row listed at its default, the sum is 1.
            FractionSum = GasCompositionItems.Sum(e => e.Fraction);
        }

        /// <summary>
        /// Runs on the UI dispatcher. The manager is created first because InitFormDefaults reads
        /// through it, and IsEnabled follows whether the manager initialized.
        /// </summary>
        protected override async Task Activated()
        {
            await DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                SolverDeviceManager = new GasPitotManager(ModbusService, NotificationService, Logger,
                    Device_OperationStatusChanged);

                IsEnabled = SolverDeviceManager.IsInitiated;

                // InitFormDefaults blocks this dispatcher call until the device reads finish.
                InitFormDefaults();

                LoadGasCompositionCommand = new DelegateCommand(LoadGasCompositionExecute);
                SaveGasCompositionCommand = new DelegateCommand(SaveGasCompositionExecute);
                ClearGasCompositionCommand = new DelegateCommand(ClearGasCompositionExecute);
                ActivateMethodsCommand = new DelegateCommand(ActivateMethodsExecute);
                // The device identity is used only for the file name in SaveGasCompositionExecute.
                _deviceIdent = new DeviceIdentModel
                {
                    DeviceType = ModbusService.ConnectedDevice.Device.DeviceType.Name,
                    Firmware = ModbusService.ConnectedDevice.Device.FirmWare.Version,
                    SerialNumber = ModbusService.ConnectedDevice.Device.DisplaySerialNumber,
                };
            });
        }

        /// <summary>
        /// Resets every value on the dispatcher so the next activation starts with empty fractions,
        /// no manager and no commands.
        /// </summary>
        protected override async Task Deactivated()
        {
            await DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                // Setting the method to null runs UpdateCalcMethodInformation, which only clears
                // the info text and returns.
                VolumeCalcMethod = null;
                MassCalcByHydroCarbon = null;
                HumidityType = null;
                Humidity = 0;
                HumidityP = 0;
                HumidityT = 0;
                DensityZero = 0;
                Calorific = 0;
                Density = 0;
                Compressibility = 0;
                DensityConst = 0;
                Viscosity = 0;
                TemperatureSource = null;
                PressureSource = null;
                TemperatureConst = 0;
                PressureConst = 0;
                AmbientPressure = 0;
                KappaConst = 0;
                CalcDensityZero = 0;
                CalcDensity = 0;
                DryCoefficient = 0;
                // With the fields null, the next CreateCompositionTable starts every fraction at
                // 0.
                _fractionCh4 = null;
                _fractionC2H6 = null;
                _fractionC3H8 = null;
                _fractionC4H10I = null;
                _fractionC4H10N = null;
                _fractionC5H12I = null;
                _fractionC5H12N = null;
                _fractionC6H14 = null;
                _fractionC7H16 = null;
                _fractionC8H18 = null;
                _fractionO2 = null;
                _fractionN2 = null;
                _fractionHe = null;
                _fractionH2 = null;
                _fractionAr = null;
                _fractionCo2 = null;
                _fractionCo = null;
                _fractionC2H4 = null;
                _fractionNh3 = null;
                _fractionH2S = null;

                IsEnabled = false;
                LoadGasCompositionCommand = null;
                SaveGasCompositionCommand = null;
                ClearGasCompositionCommand = null;
                ActivateMethodsCommand = null;
                _deviceIdent = null;
                // The manager is disposed before being dropped, and IsEnabled is already false.
                SolverDeviceManager?.Dispose();
                SolverDeviceManager = null;
                // The list still holds the component objects after their fields are nulled, so the
                // handlers can be removed from them here.
                GasCompositionItems?.ForEach(e => { e.FractionChanged -= GasComposition_OnFractionChanged; });
                CalcResult = null;
            });
        }

        #endregion
    }
}
