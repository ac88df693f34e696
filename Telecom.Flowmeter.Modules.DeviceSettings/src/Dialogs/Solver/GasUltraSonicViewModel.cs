/*
 * Backs a settings tab that reads, edits and writes a flow meter's gas calculation settings over
 * Modbus. Activated creates a GasUltraSonicManager, reads the device registers into a
 * SolverSettingsDto, builds the method lists from the licence bit mask, and copies every value
 * into bindable properties. Deactivated clears all of this and disposes the manager. The selected
 * volume calculation code drives which gas components are listed and which parameter groups are
 * visible. Gas component shares are shown in percent but travel to and from the device and files
 * as fractions, so they are multiplied or divided by 100 at each boundary. Results from the device
 * are held in CalcResult and refreshed after each method change, read and write.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using NLog;
using NLog.Common;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Const;
using Telecom.Flowmeter.Common.Helpers;
using Telecom.Flowmeter.Common.Libraries.Messenger;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Common.Serialize;
using Telecom.Flowmeter.Design.Events;
using Telecom.Flowmeter.Design.Extensions;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Extensions;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Managers;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Services.CheckFirmware.Helpers;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using static Telecom.Flowmeter.Common.Const.SolverConst;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver
{
    /// <summary>
    /// The ModbusService, NotificationService, Logger, IsEnabled, IsValid and SetProperty(ref …)
    /// members come from the ActiveAwareDecorator base. All device-bound state here is filled by
    /// Activated and cleared again by Deactivated.
    /// </summary>
    internal sealed class GasUltraSonicViewModel : ActiveAwareDecorator
    {
        /// <summary>
        /// Backs Password. ActivateMethodsExecute sends its encoded bytes, padded with zero bytes,
        /// to the ActiveMethods register; an empty or null value makes that command do nothing.
        /// </summary>
        private string _Password;
        /// <summary>
        /// Продавец и модель счетчика
        /// Серийный номер
        /// Встроенное программное обеспечение
        /// </summary>
        private DeviceIdentModel _deviceIdent;

        /// <summary>
        /// Set only by ChangeComponentVisibility, which collapses all three and then shows the
        /// group or groups that match the current VolumeCalcMethod code.
        /// </summary>
        private Visibility _isVisibilityPrimaryParam;
        private Visibility _isVisibilitySecondaryParam;
        private Visibility _isVisibilityTertiaryParam;

        /// <summary>
        /// Each component keeps its share in percent for display, while the DTO carries it as a
        /// fraction: reading multiplies by 100 and writing divides by 100, so 0.925 becomes 92.5
        /// and back. CreateCompositionTable replaces these objects with new ones that keep the old
        /// Fraction. Deactivated sets them to null, so the next table starts every component at 0.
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
        /// Holds the calculated values read from the result registers. It is null after Deactivated
        /// until LoadCalcResult succeeds or SetProperty(SolverSettingsDto) creates it.
        /// </summary>
        private CalcResult _calcResult;

        /// <summary>
        /// These three lists are built once in InitFormDefaults with fixed codes. The HumidityType,
        /// TemperatureSource and PressureSource getters check their stored code against these
        /// lists.
        /// </summary>
        private ObservableCollection<ItemDescriptor<ushort>> _HumidityTypes;
        private ObservableCollection<ItemDescriptor<ushort>> _TemperatureSources;
        private ObservableCollection<ItemDescriptor<ushort>> _PressureSources;

        /// <summary>
        /// Filled by LoadMethodGetDevice with one checked or unchecked entry per listed method,
        /// plus a final hydrocarbon entry.
        /// </summary>
        private ObservableCollection<CheckedListItem> _AvailablePresentationObjects;

        /// <summary>
        /// Filled by LoadMethodGetDevice only with methods whose licence bit is set. The
        /// VolumeCalcMethod getter hides any code that is not in this list.
        /// </summary>
        private ObservableCollection<ItemDescriptor<ushort>> _VolumeCalcMethods;
        private List<GasComposition> _GasCompositionItems;
        /// <summary>
        /// Within this class, only CopyDataFrom assigns this value; the read and write paths do not
        /// use it.
        /// </summary>
        private uint? _LicenseMethod;
        /// <summary>
        /// Raw selected method code. It may hold a code that VolumeCalcMethod's getter reports as
        /// null, because the getter filters against VolumeCalcMethods.
        /// </summary>
        private ushort? _VolumeCalcMethod;
        /// <summary>
        /// Null means no choice has been made, as after Deactivated. UpdateCalcMethodInformation
        /// then produces no information text.
        /// </summary>
        private bool? _MassCalcByHydroCarbon;
        /// <summary>
        /// Set to true by LoadMethodGetDevice when bit 31 of the method mask is set; it also
        /// decides whether the hydrocarbon entry is checked.
        /// </summary>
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
        /// <summary>
        /// Declared as int rather than ushort so that -1 can stand for "no source". GetProperty
        /// casts it back to ushort.
        /// </summary>
        private int _TemperatureSource;
        private int _PressureSource;
        private float _TemperatureConst;
        private float _PressureConst;
        private float _AmbientPressure;

        private float _KappaConst;

        private float _MolarMassConst;
        /// <summary>
        /// Компонентный состав газа (сумма)
        /// </summary>
        private float _FractionSum;

        private float _DryCoefficient;

        private float _CalcDensity;
        private float _CalcDensityZero;

        /// <summary>
        /// Text rebuilt by UpdateCalcMethodInformation. It is empty whenever the method choice is
        /// incomplete or not licensed.
        /// </summary>
        private string _MassCalcMethodInformation;
        /// <summary>
        /// Set by InitFormDefaults to show whether the register map has an ActiveMethods register
        /// while connected.
        /// </summary>
        private bool _CanActivateMethods;

        /// <summary>
        /// Created in Activated and set to null in Deactivated, so they exist only while the tab is
        /// active.
        /// </summary>
        private DelegateCommand _LoadGasCompositionCommand;
        private DelegateCommand _SaveGasCompositionCommand;
        private DelegateCommand _ClearGasCompositionCommand;

        private DelegateCommand _ActivateMethodsCommand;

        #region Properties
        /// <summary>
        /// Only passes the services to the base class. No device access happens until Activated
        /// runs.
        /// </summary>
        public GasUltraSonicViewModel(IModbus modbusService, ILogger logger, Telecom.Flowmeter.Services.Notification.INotificationService notificationService)
            : base(modbusService, notificationService, logger)
        {
        }

        #region Общие

        /// <summary>
        /// Пароль для активации методов расчета в счетчике
        /// </summary>
        public string Password
        {
            get => _Password;
            set => SetProperty(ref _Password, value);
        }

        /// <summary>
        /// activation method readonly feature
        /// </summary>
        public bool CanActivateMethods
        {
            get => _CanActivateMethods;
            set => SetProperty(ref _CanActivateMethods, value);
        }

        /// <summary>
        /// Влажность - тип влажности
        /// </summary>
        public ushort? HumidityType
        {
            // Returns null when the list has not been built or the stored code is not one of its
            // values. For example, a stored 5 against codes 0 to 2 gives null, so the selector
            // shows nothing, but _HumidityType keeps 5.
            get
            {
                if (HumidityTypes == null || !HumidityTypes.Any(e => e.Value == _HumidityType))
                {
                    return null;
                }
                return _HumidityType;
            }
            set
            {
                SetProperty(ref _HumidityType, value);
            }
        }

        /// <summary>
        /// Влажность абсолютная (0-100 г/м3)/Влажность относительная (%)/Мольная доля (%)
        /// </summary>
        public float Humidity
        {
            get => _Humidity;
            set => SetProperty(ref _Humidity, value);
        }

        /// <summary>
        /// Влажность давление
        /// </summary>
        public float HumidityP
        {
            get => _HumidityP;
            set => SetProperty(ref _HumidityP, value);
        }

        /// <summary>
        /// Влажность температура
        /// </summary>
        public float HumidityT
        {
            get => _HumidityT;
            set => SetProperty(ref _HumidityT, value);
        }

        /// <summary>
        /// Относительная плотность газа при 0,101325 МПа и 20 °С
        /// </summary>
        public float DensityZero
        {
            get => _DensityZero;
            set => SetProperty(ref _DensityZero, value);
        }

        /// <summary>
        /// Низшая теплота сгорания, не менее
        /// </summary>
        public float Calorific
        {
            get
            {
                return _Calorific;
            }
            set => SetProperty(ref _Calorific, value);
        }

        /// <summary>
        /// Плотность газа при стандартных условиях (0.668-0.900)
        /// </summary>
        public float Density
        {
            get => _Density;
            set => SetProperty(ref _Density, value);
        }

        /// <summary>
        /// Сжимаемость газа при стандартных условиях (0.668-0.900)
        /// </summary>
        public float Compressibility
        {
            get => _Compressibility;
            set => SetProperty(ref _Compressibility, value);
        }

        /// <summary>
        /// Константа плотности
        /// </summary>
        public float DensityConst
        {
            get => _DensityConst;
            set => SetProperty(ref _DensityConst, value);
        }

        /// <summary>
        /// Динамическая вязкость
        /// </summary>
        public float Viscosity
        {
            get => _Viscosity;
            set => SetProperty(ref _Viscosity, value);
        }

        /// <summary>
        /// Источник температуры
        /// </summary>
        public int TemperatureSource
        {
            get
            {
                // Returns -1 when the sources list is missing or lacks the stored code. For
                // example, a stored 3 against codes 0 to 2 reads back as -1 while the field still
                // holds 3.
                if (TemperatureSources == null || !TemperatureSources.Any(e => e.Value == _TemperatureSource))
                {
                    return -1;
                }
                return _TemperatureSource;
            }
            set => SetProperty(ref _TemperatureSource, value);
        }

        /// <summary>
        /// Источник давления
        /// </summary>
        public int PressureSource
        {
            get
            {
                // Same filter as TemperatureSource but against PressureSources, whose codes run
                // from 0 to 4; any other stored value reads back as -1.
                if (PressureSources == null || !PressureSources.Any(e => e.Value == _PressureSource))
                {
                    return -1;
                }
                return _PressureSource;
            }
            set => SetProperty(ref _PressureSource, value);
        }

        /// <summary>
        /// Температура эталонная
        /// </summary>
        public float TemperatureConst
        {
            get => _TemperatureConst;
            set => SetProperty(ref _TemperatureConst, value);
        }

        /// <summary>
        /// Давление эталонное
        /// </summary>
        public float PressureConst
        {
            get => _PressureConst;
            set => SetProperty(ref _PressureConst, value);
        }

        /// <summary>
        /// Атмосферное давление
        /// </summary>
        public float AmbientPressure
        {
            get => _AmbientPressure;
            set => SetProperty(ref _AmbientPressure, value);
        }

        /// <summary>
        /// Double Molar Mass
        /// </summary>
        public float MolarMassConst
        {
            get => _MolarMassConst;
            set => SetProperty(ref _MolarMassConst, value);
        }

        /// <summary>
        /// Double Kappa
        /// </summary>
        public float KappaConst
        {
            get => _KappaConst;
            set => SetProperty(ref _KappaConst, value);
        }

        /// <summary>
        /// Double DryCoefficient
        /// </summary>
        public float DryCoefficient
        {
            get => _DryCoefficient;
            set => SetProperty(ref _DryCoefficient, value);
        }

        /// <summary>
        /// Double CalcDensity
        /// </summary>
        public float CalcDensity
        {
            get => _CalcDensity;
            set => SetProperty(ref _CalcDensity, value);
        }

        public float CalcDensityZero
        {
            get => _CalcDensityZero;
            set => SetProperty(ref _CalcDensityZero, value);
        }

        public float FractionSum
        {
            get => _FractionSum;
            set => SetProperty(ref _FractionSum, value);
        }
        #endregion Общие

        public string MassCalcMethodInformation
        {
            get => _MassCalcMethodInformation;
            set => SetProperty(ref _MassCalcMethodInformation, value);
        }

        /// <summary>
        /// Компонентный состав газа
        /// </summary>
        public List<GasComposition> GasCompositionItems
        {
            get => _GasCompositionItems;
            set => SetProperty(ref _GasCompositionItems, value);
        }

        /// <summary>
        /// Лицензионные методы M1-M2 (битовый флаг)
        /// </summary>
        public uint? LicenseMethod
        {
            get => _LicenseMethod;
            set => SetProperty(ref _LicenseMethod, value);
        }

        /// <summary>
        /// Метод расчета ГОСТ
        /// </summary>
        public ushort? VolumeCalcMethod
        {
            get
            {
                // Returns a code only if it is in VolumeCalcMethods, meaning its licence bit was
                // set in the last mask passed to LoadMethodGetDevice; anything else reads as null.
                if (VolumeCalcMethods == null || !VolumeCalcMethods.Any(e => e.Value == _VolumeCalcMethod))
                {
                    return null;
                }
                return _VolumeCalcMethod;
            }
            set
            {
                // Stores the value before UpdateCalcMethodInformation runs, because that method
                // reads VolumeCalcMethod back. When the code is licensed, each assignment rebuilds
                // the composition table and visibility and reads results from the device.
                SetProperty(ref _VolumeCalcMethod, value);
                UpdateCalcMethodInformation();
            }
        }



        /// <summary>
        /// Определять плотности для метода М1, через углеводороды
        /// или используя методику GOST 30319.1-2015
        /// </summary>
        public bool? MassCalcByHydroCarbon
        {
            get => _MassCalcByHydroCarbon;
            set
            {
                // Like VolumeCalcMethod, each assignment reruns UpdateCalcMethodInformation, which
                // goes to the device only when a licensed method is also selected.
                SetProperty(ref _MassCalcByHydroCarbon, value);
                UpdateCalcMethodInformation();
            }
        }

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

        /// <summary>
        /// Методы расчета (методы из регистров 258-260)
        /// </summary>
        public ObservableCollection<CheckedListItem> AvailablePresentationObjects
        {
            get => _AvailablePresentationObjects;
            set => SetProperty(ref _AvailablePresentationObjects, value);
        }

        /// <summary>
        /// Методы расчёта ГОСТ (методы из регистров 930)
        /// </summary>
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
        #region Visibility
        public Visibility IsVisibilityPrimaryParam
        {
            get => _isVisibilityPrimaryParam;
            set => SetProperty(ref _isVisibilityPrimaryParam, value);
        }

        public Visibility IsVisibilitySecondaryParam
        {
            get => _isVisibilitySecondaryParam;
            set => SetProperty(ref _isVisibilitySecondaryParam, value);
        }

        public Visibility IsVisibilityTertiaryParam
        {
            get => _isVisibilityTertiaryParam;
            set => SetProperty(ref _isVisibilityTertiaryParam, value);
        }
        #endregion Visibility
        #endregion Properties


        /// <summary>
        /// Данный сеанса обмена.
        /// </summary>
        private GasUltraSonicManager SolverDeviceManager { get; set; }


        #region Commands

        /// <summary>
        /// Загрузчик состава газа из файла
        /// </summary>
        public DelegateCommand LoadGasCompositionCommand
        {
            get => _LoadGasCompositionCommand;
            set => SetProperty(ref _LoadGasCompositionCommand, value);
        }

        /// <summary>
        /// Сохранение состава газа в файл
        /// </summary>
        public DelegateCommand SaveGasCompositionCommand
        {
            get => _SaveGasCompositionCommand;
            set => SetProperty(ref _SaveGasCompositionCommand, value);
        }

        /// <summary>
        /// Очистка формы состава газа состава
        /// </summary>
        public DelegateCommand ClearGasCompositionCommand
        {
            get => _ClearGasCompositionCommand;
            set => SetProperty(ref _ClearGasCompositionCommand, value);
        }

        public DelegateCommand ActivateMethodsCommand
        {
            get
            {
                return _ActivateMethodsCommand;
            }

            set { SetProperty(ref _ActivateMethodsCommand, value); }
        }
        #endregion Commands
        #region Private methods

        /// <summary>
        /// Sends the password to the device, reads back the method mask, and rebuilds both method
        /// lists from it. Each failure stage shows its own error notification.
        /// </summary>
        private async void ActivateMethodsExecute()
        {
            if (string.IsNullOrEmpty(Password) == true) return;

            var methods_activation = ModbusService.GetRegisterByCode(RegisterCodeEnum.ActiveMethods);
            // The register's point count is in 16-bit registers, so the byte size doubles it: 8
            // points give 16 bytes.
            int size = methods_activation.NumberOfPoint * sizeof(ushort);
            var pass = ModbusConverter.Encoding.GetBytes(Password);
            // Pads the encoded password with zero bytes up to the full register size. For example,
            // "abc" with 16 bytes becomes 3 bytes followed by 13 zeros.
            pass = pass.Concat(new byte[size - pass.Length]).ToArray();
            var response_1 = await ModbusService.WriteRegisterAsync(methods_activation, pass, true);

            if (response_1.IsSuccess == true)
            {
                // Reads the method mask again after a successful write, so the lists show whatever
                // the device now reports as licensed.
                var response_2 = await ModbusService.ReadHoldingRegisterAsync(ModbusService.GetRegisterByCode(RegisterCodeEnum.MethodMask));

                UInt32 result;
                if (response_2.IsSuccess == true)
                {
                    // Unboxing through object succeeds only when the converted value is a boxed
                    // UInt32.
                    result = (UInt32)(object)ModbusConverter.Convert(response_2.Result.Value, response_2.Result.RegisterSystemType);

                }
                else
                {
                    NotificationService.ShowError(Resources.FailedInstalledMethods);
                    return;
                }
                // Clears and refills AvailablePresentationObjects and VolumeCalcMethods in place.
                // A selected method that is still licensed therefore stays visible.
                LoadMethodGetDevice(result);
                NotificationService.ShowSuccess(Resources.MethodsActivated);
            }
            else
            {
                NotificationService.ShowError(Resources.MethodsNotActivated);
            }
        }
        /// <summary>
        /// init data to the solver form
        /// </summary>
        private void InitFormDefaults()
        {
            //Считываем регистры с прибора
            var data = new SolverSettingsDto();

            // Runs the asynchronous register read on the thread pool and blocks on its result, so
            // the dispatcher waits for the whole read. On failure the method returns before any
            // list is created, and the filtered getters then report null or -1.
            if (!Task.Run(() => SolverDeviceManager.ReadRegisters(data)).Result) return;

            // HARDCODE! обнаружен тестовый прибор без установленных методов расчёта. 
            // Предположительно так не будет (в выпускаемой версии всегда будут методы).
            // Считывание кода методов испольняется отдельно
            UInt32 result = 0;
            // The mask is read separately and synchronously. If the read fails, result stays 0: no
            // volume methods are offered, every listed method is unchecked, and the hydrocarbon
            // state is not set from bit 31.
            var response_1 = ModbusService.ReadHoldingRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.MethodMask));
            if (response_1.IsSuccess == true)
                result = (UInt32)(object)ModbusConverter.Convert(response_1.Result.Value, response_1.Result.RegisterSystemType);

            //Проинициализируем наименования возможных методов расчета в соответствии с ГОСТ
            AvailablePresentationObjects = new ObservableCollection<CheckedListItem>();
            // Both collections must exist before LoadMethodGetDevice, which calls Clear on them.
            VolumeCalcMethods = new ObservableCollection<ItemDescriptor<ushort>>();


            //Определим установленные методы расчета в приборе.
            LoadMethodGetDevice(result);

            // VolumeCalcMethods is already filled at this point. The VolumeCalcMethod assignment
            // that follows can therefore pass its getter check and let UpdateCalcMethodInformation
            // build the table and load results.
            MassCalcByHydroCarbon = data.MassCalcMethod == 1;
            VolumeCalcMethod = data.VolumeCalcMethod;


            // Codes 0, 1 and 2 match the values HumidityType may hold; the getter hides any other
            // stored code.
            HumidityTypes = new ObservableCollection<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.HumidityTypeAbsolute, 0),
                new ItemDescriptor<ushort>(Resources.HumidityTypeRelative, 1),
                new ItemDescriptor<ushort>(Resources.MolarFraction, 2),
            };
            // Code 0 is a constant and codes 1 and 2 are the two temperature sensors.
            TemperatureSources = new ObservableCollection<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.Constant, 0),
                new ItemDescriptor<ushort>(string.Format(Resources.TemperatureSensor2, 1), 1),
                new ItemDescriptor<ushort>(string.Format(Resources.TemperatureSensor2, 2), 2)
            };

            // Code 0 is a constant; codes 1 and 2 are gauge and absolute pressure for sensor 1,
            // and codes 3 and 4 the same for sensor 2.
            PressureSources = new ObservableCollection<ItemDescriptor<ushort>>
            {
                new ItemDescriptor<ushort>(Resources.Constant, 0),
                new ItemDescriptor<ushort>(string.Format(Resources.GaugePressureSensor, 1), 1),
                new ItemDescriptor<ushort>(string.Format(Resources.AbsolutePressureSensor, 1), 2),
                new ItemDescriptor<ushort>(string.Format(Resources.GaugePressureSensor, 2), 3),
                new ItemDescriptor<ushort>(string.Format(Resources.AbsolutePressureSensor, 2), 4),
            };

            // The fraction objects must exist before the assignments below. Because the table
            // holds these same objects, the values written next appear directly in
            // GasCompositionItems.
            CreateCompositionTable();
            ChangeComponentVisibility();

            //reading data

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
            PressureSource = data.PressureSource;

            TemperatureConst = data.TemperatureConst;
            PressureConst = data.PressureConst;
            AmbientPressure = data.AmbientPressure;
            MolarMassConst = data.MolarMassConst;
            KappaConst = data.KappaConst;

            // The device stores fractions, and the table shows percent; for example, 0.925 becomes
            // 92.5.
            _fractionCh4.Fraction = data.FractionCH4 * 100;
            _fractionC2H6.Fraction = data.FractionC2H6 * 100;
            _fractionC3H8.Fraction = data.FractionC3H8 * 100;
            _fractionC4H10I.Fraction = data.FractionC4H10i * 100;
            _fractionC4H10N.Fraction = data.FractionC4H10n * 100;
            _fractionC5H12I.Fraction = data.FractionC5H12i * 100;
            _fractionC5H12N.Fraction = data.FractionC5H12n * 100;
            _fractionC6H14.Fraction = data.FractionC6H14 * 100;
            _fractionC7H16.Fraction = data.FractionC7H16 * 100;
            _fractionC8H18.Fraction = data.FractionC8H18 * 100;
            _fractionO2.Fraction = data.FractionO2 * 100;
            _fractionN2.Fraction = data.FractionN2 * 100;
            _fractionHe.Fraction = data.FractionHe * 100;
            _fractionH2.Fraction = data.FractionH2 * 100;
            _fractionAr.Fraction = data.FractionAr * 100;
            _fractionCo2.Fraction = data.FractionCO2 * 100;
            _fractionCo.Fraction = data.FractionCO * 100;
            _fractionC2H4.Fraction = data.FractionC2H4 * 100;
            _fractionNh3.Fraction = data.FractionNH3 * 100;
            _fractionH2S.Fraction = data.FractionH2S * 100;

            // Reads each result register again so CalcResult shows the device's current calculated
            // values.
            LoadCalcResult();

            // When not connected, CanActivateMethods keeps whatever value it had before.
            if (ModbusService.IsConnected)
            {

                var methods_activation = ModbusService.GetRegisterByCode(RegisterCodeEnum.ActiveMethods);
                if (methods_activation != null)
                {
                    CanActivateMethods = true;
                }
                else
                {
                    CanActivateMethods = false;
                }
            }
        }
        /// <summary>
        /// Rebuilds both method lists from a 32-bit licence mask. For example, a mask with bits 1
        /// and 3 set lists every GOST entry outside indices 12 to 14, with 1 and 3 checked, while
        /// VolumeCalcMethods gets only entries 1 and 3.
        /// </summary>
        private void LoadMethodGetDevice(UInt32 test)
        {
            // очитстка методов в UI
            AvailablePresentationObjects.Clear();
            VolumeCalcMethods.Clear();

            for (ushort i = 0; i < SolverConst.GOST.Count; i++)
            {
                // Indices 12, 13 and 14 are left out of both lists, whatever their bits say.
                if (i < 12 || i > 14)
                {
                    AvailablePresentationObjects.Add(new CheckedListItem
                    {
                        Id = i,
                        Name = SolverConst.GOST[i],
                        IsChecked = test.IsBitSet(i)
                    });

                    //показывать только те их которые установлены на данном счетчике
                    if ((test.IsBitSet(i)))
                        VolumeCalcMethods.Add(new ItemDescriptor<ushort>(
                            SolverConst.GOST[i], i));
                }
            }

            // определение углеводородов и их обработка методами
            // HARDCODE
            // этот метод определяется вручную - отдельным битом (выделен в файле регистров)
            // потом нужно будет сделать возможность определить его наличие автоматически
            if ((test.IsBitSet(31)))
            {
                // A clear bit 31 leaves IsEnableHydroCarbon at its previous value; it is only ever
                // set to true here.
                IsEnableHydroCarbon = true;
            }
            // углеводороды для проверки вставил отдельно в массив
            AvailablePresentationObjects.Add(new CheckedListItem
            {
                Id = SolverConst.GOST.Count + 1,
                Name = Resources.Hydrocarbon,
                IsChecked = IsEnableHydroCarbon
                //HARDCODE
            });
        }
        /// <summary>
        /// Reads every result register one after another. If any read or conversion throws, the
        /// whole new object is dropped, CalcResult keeps its previous value, and an error
        /// notification is shown.
        /// </summary>
        private void LoadCalcResult()
        {
            try
            {
                CalcResult = new CalcResult()
                {

                    CompressibilityFactor = LoadResult<float>(RegisterCodeEnum.CompressibilityFactor),
                    CompressibilityFactorNorm = LoadResult<float>(RegisterCodeEnum.CompressibilityFactorNorm),
                    CompressibilityRatio = LoadResult<float>(RegisterCodeEnum.CompressibilityRatio),
                    DensityNormMethod = LoadResult<float>(RegisterCodeEnum.DensityNormMethod),

                    Kappa = LoadResult<float>(RegisterCodeEnum.Kappa),
                    DynViscosity = LoadResult<float>(RegisterCodeEnum.DynViscosity),
                    VosCalc = LoadResult<float>(RegisterCodeEnum.VosCalc),
                    MolarMass = LoadResult<float>(RegisterCodeEnum.MolarMass),
                    DensityOc = LoadResult<float>(RegisterCodeEnum.DensityOc),
                    FlowRateMass = LoadResult<float>(RegisterCodeEnum.FlowRateMass),
                    Temperature = LoadResult<float>(RegisterCodeEnum.Temperature),
                    Pressure = LoadResult<float>(RegisterCodeEnum.Pressure),
                    TemperatureCalc = LoadResult<float>(RegisterCodeEnum.TemperatureCalc),
                };
            }
            catch (Exception ex)
            {
                NotificationService.ShowError(Resources.FailedReadFromDevice);
            }
        }
        /// <summary>
        /// Returns default(T), which is 0 for float, when the register map has no entry for the
        /// code. Exceptions from the read or conversion propagate to LoadCalcResult's catch.
        /// </summary>
        private T LoadResult<T>(RegisterCodeEnum code) where T : struct
        {
            var reg = ModbusService.GetRegisterByCode(code);
            if (reg == null)
            {
                return default(T);
            }
            var data = ModbusService.ReadHoldingRegister(reg);
            return ModbusConverter.Convert<T>(data.Result.Value);
        }

        #region HARDCODE
        // копирование конфигурации из выбранного источника в текущий открытый
        // выполнять если два объекта имеют одинаковый набор полей

        /// <summary>
        /// Копирование данных на вкладке
        /// </summary>
        /// <param name="viewModel"></param>
        public override void CopyDataFrom(BaseSettingsViewModel viewModel)
        {
            // hardcode сравнение объекта для которого требуется скопировать конфигурацию 
            GasUltraSonicViewModel solverViewModel = viewModel as GasUltraSonicViewModel;
            // Throws when the source is null or of another view model type.
            if (solverViewModel == null)
            {
                throw new ArgumentException();
            }

            LicenseMethod = solverViewModel.LicenseMethod;

            // Runs the setter and UpdateCalcMethodInformation against this instance's own
            // VolumeCalcMethods list. A code that is not licensed here therefore reads back as
            // null.
            VolumeCalcMethod = solverViewModel.VolumeCalcMethod;
            MassCalcByHydroCarbon = solverViewModel.MassCalcByHydroCarbon;

            HumidityType = solverViewModel.HumidityType;
            Humidity = solverViewModel.Humidity;
            HumidityP = solverViewModel.HumidityP;
            HumidityT = solverViewModel.HumidityT;

            DensityZero = solverViewModel.DensityZero;

            Calorific = solverViewModel.Calorific;
            Density = solverViewModel.Density;
            Compressibility = solverViewModel.Compressibility;
            DensityConst = solverViewModel.DensityConst;

            Viscosity = solverViewModel.Viscosity;

            TemperatureSource = solverViewModel.TemperatureSource;
            PressureSource = solverViewModel.PressureSource;

            TemperatureConst = solverViewModel.TemperatureConst;
            PressureConst = solverViewModel.PressureConst;
            AmbientPressure = solverViewModel.AmbientPressure;
            MolarMassConst = solverViewModel.MolarMassConst;
            KappaConst = solverViewModel.KappaConst;

            // The list and fraction objects are first taken by reference from the source.
            // CreateCompositionTable below then replaces them with new objects that carry the same
            // Fraction, laid out for this instance's VolumeCalcMethod, so the two view models do
            // not keep sharing them.
            GasCompositionItems = solverViewModel.GasCompositionItems;
            _fractionCh4 = solverViewModel._fractionCh4;
            _fractionC2H6 = solverViewModel._fractionC2H6;
            _fractionC3H8 = solverViewModel._fractionC3H8;
            _fractionC4H10I = solverViewModel._fractionC4H10I;
            _fractionC4H10N = solverViewModel._fractionC4H10N;
            _fractionC5H12I = solverViewModel._fractionC5H12I;
            _fractionC5H12N = solverViewModel._fractionC5H12N;
            _fractionC6H14 = solverViewModel._fractionC6H14;
            _fractionC7H16 = solverViewModel._fractionC7H16;
            _fractionC8H18 = solverViewModel._fractionC8H18;
            _fractionO2 = solverViewModel._fractionO2;
            _fractionN2 = solverViewModel._fractionN2;
            _fractionHe = solverViewModel._fractionHe;
            _fractionH2 = solverViewModel._fractionH2;
            _fractionAr = solverViewModel._fractionAr;
            _fractionCo2 = solverViewModel._fractionCo2;
            _fractionCo = solverViewModel._fractionCo;
            _fractionC2H4 = solverViewModel._fractionC2H4;
            _fractionNh3 = solverViewModel._fractionNh3;
            _fractionH2S = solverViewModel._fractionH2S;
            CreateCompositionTable();
            base.CopyDataFrom(viewModel);
        }
        #endregion
        /// <summary>
        /// Clears the information text first, so every early return leaves it empty. When both
        /// choices are set and the method is licensed, it rebuilds the table and visibility,
        /// reloads results from the device, and fills in the text.
        /// </summary>
        private void UpdateCalcMethodInformation()
        {
            MassCalcMethodInformation = string.Empty;

            if (MassCalcByHydroCarbon == null)
            {
                return;
            }

            if (!VolumeCalcMethod.HasValue)
            {
                return;
            }

            if (VolumeCalcMethods.All(e => e.Value != _VolumeCalcMethod))
            {
                return;
            }

            CreateCompositionTable();
            ChangeComponentVisibility();
            LoadCalcResult();
            // With hydrocarbon mass calculation on, the text names the hydrocarbon method;
            // otherwise it names the selected volume method taken from VolumeCalcMethods.
            MassCalcMethodInformation = string.Format(Resources.SolverMassCalcInformation, MassCalcByHydroCarbon == true ? Resources.SolverMassCalcMethodHydroCarbon : VolumeCalcMethods.First(e => e.Value == _VolumeCalcMethod).Name);
        }

        /// <summary>
        /// Returns false either on a failed register read or on any exception; the caller decides
        /// whether to notify.
        /// </summary>
        private async Task<bool> GetDataFromDeviceExecute()
        {
            try
            {
                var solverData = new SolverSettingsDto();

                if (!await SolverDeviceManager.ReadRegisters(solverData))
                {
                    return false;
                }

                // The DTO overload copies all settings and results into the properties before
                // results are read again from the device.
                SetProperty(solverData);

                LoadCalcResult();
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region IDeviceSettings

        public async override Task<bool> GetDataFromDevice()
        {
            // The error notification is shown only when the read fails.
            if (await GetDataFromDeviceExecute()) return true;

            NotificationService.ShowError(Resources.ErrorReadFromDevice);
            return false;
        }

        /// <summary>
        /// Copies a DTO from the device or a file into the properties. VolumeCalcMethod is assigned
        /// first, so its setter can rebuild the composition table before the fractions are written
        /// onto the new objects.
        /// </summary>
        private void SetProperty(SolverSettingsDto data)
        {
            VolumeCalcMethod = data.VolumeCalcMethod;
            MassCalcByHydroCarbon = data.MassCalcMethod == 1;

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
            PressureSource = data.PressureSource;

            TemperatureConst = data.TemperatureConst;
            PressureConst = data.PressureConst;
            AmbientPressure = data.AmbientPressure;
            MolarMassConst = data.MolarMassConst;
            KappaConst = data.KappaConst;

            // Converts fractions to percent for display; for example, 0.0123 becomes 1.23.
            _fractionCh4.Fraction = data.FractionCH4 * 100;
            _fractionC2H6.Fraction = data.FractionC2H6 * 100;
            _fractionC3H8.Fraction = data.FractionC3H8 * 100;
            _fractionC4H10I.Fraction = data.FractionC4H10i * 100;
            _fractionC4H10N.Fraction = data.FractionC4H10n * 100;
            _fractionC5H12I.Fraction = data.FractionC5H12i * 100;
            _fractionC5H12N.Fraction = data.FractionC5H12n * 100;
            _fractionC6H14.Fraction = data.FractionC6H14 * 100;
            _fractionC7H16.Fraction = data.FractionC7H16 * 100;
            _fractionC8H18.Fraction = data.FractionC8H18 * 100;
            _fractionO2.Fraction = data.FractionO2 * 100;
            _fractionN2.Fraction = data.FractionN2 * 100;
            _fractionHe.Fraction = data.FractionHe * 100;
            _fractionH2.Fraction = data.FractionH2 * 100;
            _fractionAr.Fraction = data.FractionAr * 100;
            _fractionCo2.Fraction = data.FractionCO2 * 100;
            _fractionCo.Fraction = data.FractionCO * 100;
            _fractionC2H4.Fraction = data.FractionC2H4 * 100;
            _fractionNh3.Fraction = data.FractionNH3 * 100;
            _fractionH2S.Fraction = data.FractionH2S * 100;

            // Results are written into CalcResult, created here when an earlier LoadCalcResult
            // left it unset.
            if (CalcResult == null) CalcResult = new CalcResult();
            // These overwrite values just read from the device. After a file load, the results
            // therefore show the file's numbers until the next LoadCalcResult.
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
            CalcResult.TemperatureCalc = data.TemperatureCalc;
        }

        /// <summary>
        /// Writes only when validation passes and the user answers Yes; No and Cancel both return
        /// false. Any exception, including one raised by GetProperty, also returns false.
        /// </summary>
        public async override Task<bool> PutDataToDevice()
        {
            try
            {
                if (!IsValid) return false;

                if (MessageBox.Show(Resources.MessageConfirmWriteAction, Resources.TitleConfirmWriteAction,
                                       MessageBoxButton.YesNoCancel, MessageBoxImage.Question)
                                       != MessageBoxResult.Yes)
                {
                    return false;
                }

                var solverData = GetProperty();
                if (!await SolverDeviceManager.WriteRegisters(solverData))
                {
                    return false;
                }

                // Waits 250 ms after a successful write before reading the result registers back.
                await Task.Delay(250);
                LoadCalcResult();
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion IDeviceSettings

        /// <summary>
        /// Reverse of SetProperty(SolverSettingsDto). A null VolumeCalcMethod becomes 0, but a null
        /// MassCalcByHydroCarbon or HumidityType makes .Value throw InvalidOperationException.
        /// </summary>
        private SolverSettingsDto GetProperty()
        {
            var solverData = new SolverSettingsDto();

            solverData.VolumeCalcMethod = VolumeCalcMethod ?? 0;
            solverData.MassCalcMethod = MassCalcByHydroCarbon.Value ? (ushort)1 : (ushort)0;

            solverData.HumidityType = HumidityType.Value;
            solverData.Humidity = Humidity;
            solverData.HumidityP = HumidityP;
            solverData.HumidityT = HumidityT;
            solverData.DensityZero = DensityZero;

            solverData.Calorific = Calorific;
            solverData.Density = Density;
            solverData.Compressibility = Compressibility;
            solverData.DensityConst = DensityConst;

            solverData.Viscosity = Viscosity;

            // In the default unchecked context, -1 cast to ushort gives 65535.
            solverData.TemperatureSource = (ushort)TemperatureSource;
            solverData.PressureSource = (ushort)PressureSource;

            solverData.TemperatureConst = TemperatureConst;
            solverData.PressureConst = PressureConst;
            solverData.AmbientPressure = AmbientPressure;
            solverData.MolarMassConst = MolarMassConst;
            solverData.KappaConst = KappaConst;

            // Converts percent back to a fraction; for example, 92.5 becomes 0.925.
            solverData.FractionCH4 = _fractionCh4.Fraction / 100;
            solverData.FractionC2H6 = _fractionC2H6.Fraction / 100;
            solverData.FractionC3H8 = _fractionC3H8.Fraction / 100;
            solverData.FractionC4H10i = _fractionC4H10I.Fraction / 100;
            solverData.FractionC4H10n = _fractionC4H10N.Fraction / 100;
            solverData.FractionC5H12i = _fractionC5H12I.Fraction / 100;
            solverData.FractionC5H12n = _fractionC5H12N.Fraction / 100;
            solverData.FractionC6H14 = _fractionC6H14.Fraction / 100;
            solverData.FractionC7H16 = _fractionC7H16.Fraction / 100;
            solverData.FractionC8H18 = _fractionC8H18.Fraction / 100;
            solverData.FractionO2 = _fractionO2.Fraction / 100;
            solverData.FractionN2 = _fractionN2.Fraction / 100;
            solverData.FractionHe = _fractionHe.Fraction / 100;
            solverData.FractionH2 = _fractionH2.Fraction / 100;
            solverData.FractionAr = _fractionAr.Fraction / 100;
            solverData.FractionCO2 = _fractionCo2.Fraction / 100;
            solverData.FractionCO = _fractionCo.Fraction / 100;
            solverData.FractionC2H4 = _fractionC2H4.Fraction / 100;
            solverData.FractionNH3 = _fractionNh3.Fraction / 100;
            solverData.FractionH2S = _fractionH2S.Fraction / 100;

            // The current results go into the DTO too, so a saved file carries them and
            // SetProperty restores them on load.
            solverData.CompressibilityFactor = CalcResult.CompressibilityFactor;
            solverData.CompressibilityFactorNorm = CalcResult.CompressibilityFactorNorm;
            solverData.CompressibilityRatio = CalcResult.CompressibilityRatio;
            solverData.DensityNormMethod = CalcResult.DensityNormMethod;
            solverData.Kappa = CalcResult.Kappa;
            solverData.DynViscosity = CalcResult.DynViscosity;
            solverData.VosСalc = CalcResult.VosCalc;
            solverData.MolarMass = CalcResult.MolarMass;
            solverData.DensityOc = CalcResult.DensityOc;
            solverData.FlowRateMass = CalcResult.FlowRateMass;
            solverData.Temperature = CalcResult.Temperature;
            solverData.Pressure = CalcResult.Pressure;
            solverData.TemperatureCalc = CalcResult.TemperatureCalc;

            return solverData;
        }

        private void ClearGasCompositionExecute()
        {
            ClearGasComposition();
        }
        /// <summary>
        /// Only components in the current list are zeroed. Components hidden by the selected method
        /// keep their values in the fraction fields.
        /// </summary>
        private void ClearGasComposition()
        {
            GasCompositionItems.ForEach(e => e.Fraction = 0);
        }

        private void SaveGasCompositionExecute()
        {
            // Uses _deviceIdent, which Activated sets, for a default name of GC_, the device type,
            // the serial number and a local timestamp.
            var saveFileDialog = new SaveFileDialog() { Filter = string.Format("{0} (*.cmg)|*.cmg", Resources.FileTypeGasComposition), FileName = $"GC_{_deviceIdent.DeviceType}_{_deviceIdent.SerialNumber}_{System.DateTime.Now:dd.MM.yyyy_HHmmss}" };
            var result = saveFileDialog.ShowDialog();
            // A cancelled dialog returns false, and a null result is treated the same way.
            if (!result.HasValue || !result.Value)
            {
                return;
            }

            try
            {
                // Saves the whole settings DTO from GetProperty, not only the composition; an
                // exception there is logged and reported like a failed save.
                ComponentSerialize.SaveSolverData(saveFileDialog.FileName, GetProperty());
                MessageBox.Show(Resources.MessageSavedSuccessfully, Resources.Save, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                MessageBox.Show(Resources.MessageSaveFailed, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void LoadGasCompositionExecute()
        {
            var openFileDialog = new OpenFileDialog() { Filter = string.Format("{0} (*.cmg)|*.cmg", Resources.FileTypeGasComposition) };
            var result = openFileDialog.ShowDialog();
            if (!result.HasValue || !result.Value)
            {
                return;
            }

            try
            {
                // The file is parsed into a SolverSettingsDto before any property changes, so a
                // parse error leaves the form untouched.
                var solverData = ComponentSerialize.LoadSolverData(openFileDialog.FileName);

                SetProperty(solverData);

                // Runs again after the values are applied, so the table, visibility, results and
                // information text follow the loaded method.
                UpdateCalcMethodInformation();
                MessageBox.Show(Resources.MessageOpenedSuccessfully, Resources.Save, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                MessageBox.Show(Resources.MessageOpenFailed, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Создаем таблицу относительных объемных долей сухих компонентов природного газа
        /// </summary>
        private void CreateCompositionTable()
        {

            // Each component gets a new object that keeps the previous Fraction, or 0 when the
            // field is null as after Deactivated. Handlers on the old objects are not carried
            // over.
            _fractionCh4 = new GasComposition()
            {
                Name = Resources.FractionCH4,
                Fraction = _fractionCh4 == null ? 0 : _fractionCh4.Fraction,
                Formula = "CH4"
            };
            _fractionC2H6 = new GasComposition()
            {
                Name = Resources.FractionC2H6,
                Fraction = _fractionC2H6 == null ? 0 : _fractionC2H6.Fraction,
                Formula = "C2H6"
            };
            _fractionC3H8 = new GasComposition()
            {
                Name = Resources.FractionC3H8,
                Fraction = _fractionC3H8 == null ? 0 : _fractionC3H8.Fraction,
                Formula = "C3H8"
            };
            _fractionC4H10I = new GasComposition()
            {
                Name = Resources.FractionC4H10i,
                Fraction = _fractionC4H10I == null ? 0 : _fractionC4H10I.Fraction,
                Formula = "i-C4H10"
            };
            _fractionC4H10N = new GasComposition()
            {
                Name = Resources.FractionC4H10n,
                Fraction = _fractionC4H10N == null ? 0 : _fractionC4H10N.Fraction,
                Formula = "n-C4H10"
            };
            _fractionC5H12I = new GasComposition()
            {
                Name = Resources.FractionC5H12i,
                Fraction = _fractionC5H12I == null ? 0 : _fractionC5H12I.Fraction,
                Formula = "i-C5H12"
            };
            _fractionC5H12N = new GasComposition()
            {
                Name = Resources.FractionC5H12n,
                Fraction = _fractionC5H12N == null ? 0 : _fractionC5H12N.Fraction,
                Formula = "n-C5H12"
            };
            _fractionC6H14 = new GasComposition()
            {
                Name = Resources.FractionC6H14,
                Fraction = _fractionC6H14 == null ? 0 : _fractionC6H14.Fraction,
                Formula = "C6H14"
            };
            _fractionC7H16 = new GasComposition()
            {
                Name = Resources.FractionC7H16,
                Fraction = _fractionC7H16 == null ? 0 : _fractionC7H16.Fraction,
                Formula = "C7H16"
            };
            _fractionC8H18 = new GasComposition()
            {
                Name = Resources.FractionC8H18,
                Fraction = _fractionC8H18 == null ? 0 : _fractionC8H18.Fraction,
                Formula = "C8H18"
            };
            _fractionO2 = new GasComposition()
            {
                Name = Resources.FractionO2,
                Fraction = _fractionO2 == null ? 0 : _fractionO2.Fraction,
                Formula = "O2"
            };
            _fractionN2 = new GasComposition()
            {
                Name = Resources.FractionN2,
                Fraction = _fractionN2 == null ? 0 : _fractionN2.Fraction,
                Formula = "N2"
            };
            _fractionHe = new GasComposition()
            {
                Name = Resources.FractionHe,
                Fraction = _fractionHe == null ? 0 : _fractionHe.Fraction,
                Formula = "He"
            };
            _fractionH2 = new GasComposition()
            {
                Name = Resources.FractionH2,
                Fraction = _fractionH2 == null ? 0 : _fractionH2.Fraction,
                Formula = "H2"
            };
            _fractionAr = new GasComposition()
            {
                Name = Resources.FractionAr,
                Fraction = _fractionAr == null ? 0 : _fractionAr.Fraction,
                Formula = "Ar"
            };
            _fractionCo2 = new GasComposition()
            {
                Name = Resources.FractionCO2,
                Fraction = _fractionCo2 == null ? 0 : _fractionCo2.Fraction,
                Formula = "CO2"
            };
            _fractionCo = new GasComposition()
            {
                Name = Resources.FractionCO,
                Fraction = _fractionCo == null ? 0 : _fractionCo.Fraction,
                Formula = "CO"
            };
            _fractionC2H4 = new GasComposition()
            {
                Name = Resources.FractionC2H4,
                Fraction = _fractionC2H4 == null ? 0 : _fractionC2H4.Fraction,
                Formula = "C2H4"
            };
            _fractionNh3 = new GasComposition()
            {
                Name = Resources.FractionNH3,
                Fraction = _fractionNh3 == null ? 0 : _fractionNh3.Fraction,
                Formula = "NH3"
            };
            _fractionH2S = new GasComposition()
            {
                Name = Resources.FractionH2S,
                Fraction = _fractionH2S == null ? 0 : _fractionH2S.Fraction,
                Formula = "H2S"
            };

            // A null method is treated as 0. Codes without a case leave GasCompositionItems as it
            // was, still holding the previous objects.
            switch (VolumeCalcMethod ?? 0)
            {
                //None
                case 0:
                    // With no method selected, no components are listed and the sum becomes 0.
                    GasCompositionItems = new List<GasComposition>();
                    break;
                //NEL, GOST, GERG8, NX19,SGERG, ISO
                case 1:
                // These codes list only nitrogen and carbon dioxide.
                case 6:
                case 7:
                case 11:
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionN2, _fractionCo2,
                    };
                    break;
                //GERG91
                case 2:
                    // Code 2 lists 12 components: methane through hexane, nitrogen, carbon
                    // dioxide, helium and hydrogen.
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionCh4, _fractionC2H6, _fractionC3H8,
                        _fractionC4H10I, _fractionC4H10N,
                        _fractionC5H12I, _fractionC5H12N,_fractionC6H14, _fractionN2,
                        _fractionCo2, _fractionHe, _fractionH2
                    };
                    break;
                //AGA
                case 3:
                    // Code 3 lists 16 components, adding heptane, octane, oxygen and hydrogen
                    // sulfide.
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionCh4, _fractionC2H6, _fractionC3H8,
                        _fractionC4H10I, _fractionC4H10N,
                        _fractionC5H12I, _fractionC5H12N,_fractionC6H14,
                        _fractionC7H16, _fractionC8H18, _fractionO2,
                        _fractionN2, _fractionHe, _fractionH2, _fractionCo2, _fractionH2S
                    };
                    break;
                //AGA NX19
                case 4:
                    // Code 4 has the longest list, 18 components, and is the only one with argon,
                    // carbon monoxide, ethylene and ammonia.
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionCh4, _fractionC2H6, _fractionC3H8,
                        _fractionC4H10I, _fractionC4H10N,
                        _fractionC5H12I, _fractionC5H12N,_fractionC6H14,
                        _fractionO2, _fractionN2, _fractionHe,
                        _fractionH2, _fractionAr,
                        _fractionCo2,_fractionCo,_fractionC2H4,
                        _fractionNh3,_fractionH2S
                    };
                    break;
                //AGA NX19 mod
                case 5:
                    // Code 5 lists 14 components: the hydrocarbons up to octane, oxygen, nitrogen,
                    // carbon dioxide and hydrogen sulfide.
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionCh4, _fractionC2H6, _fractionC3H8,
                        _fractionC4H10I, _fractionC4H10N,
                        _fractionC5H12I, _fractionC5H12N,_fractionC6H14,
                        _fractionC7H16, _fractionC8H18,_fractionO2,
                        _fractionN2, _fractionCo2, _fractionH2S
                    };
                    break;
                case 8:
                    // Code 8 lists hydrogen and carbon dioxide.
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionH2, _fractionCo2
                    };
                    break;
                case 9:
                case 10:
                    // Codes 9 and 10 list carbon dioxide alone.
                    GasCompositionItems = new List<GasComposition>
                    {
                        _fractionCo2
                    };
                    break;
            }

            // Only listed components count. For example, under code 1 with N2 at 2.0 and CO2 at
            // 0.5, the sum is 2.5, whatever the hidden fractions hold.
            FractionSum = 0;
            foreach (var component in GasCompositionItems)
            {
                FractionSum += component.Fraction;
            }

            // Subscribes to each listed item so that any edited fraction recomputes FractionSum.
            GasCompositionItems.ForEach(e => e.FractionChanged += GasComposition_OnFractionChanged);
        }


        /// <summary>
        /// The two switches are independent, and each group starts collapsed. Codes 2, 4, null or
        /// any unlisted code leave all three groups hidden; for example, selecting 3 shows only the
        /// secondary group.
        /// </summary>
        private void ChangeComponentVisibility()
        {
            IsVisibilityPrimaryParam = Visibility.Collapsed;
            IsVisibilitySecondaryParam = Visibility.Collapsed;
            IsVisibilityTertiaryParam = Visibility.Collapsed;

            // A null VolumeCalcMethod matches no case, so all three groups stay collapsed.
            switch (VolumeCalcMethod)
            {
                //None, NEL, GOST, GERG8, NX19,SGERG, ISO
                case 0:
                case 1:
                case 6:
                case 7:
                case 11:
                    IsVisibilityPrimaryParam = Visibility.Visible;
                    break;
            }
            switch (VolumeCalcMethod)
            {
                //AGA, "AGA, NX19 mod"
                case 3:
                case 5:
                    IsVisibilitySecondaryParam = Visibility.Visible;
                    break;
                case 8:
                case 9:
                case 10:
                    IsVisibilityTertiaryParam = Visibility.Visible;
                    break;
            }
        }


        /// <summary>
        /// Raised by any GasComposition that CreateCompositionTable subscribed.
        /// </summary>
        private void GasComposition_OnFractionChanged(object sender, System.EventArgs e)
        {
            CalculateCompositionSum();
        }

        private void CalculateCompositionSum()
        {
            // Recomputes the total over the current list only, the same way CreateCompositionTable
            // does.
            FractionSum = GasCompositionItems.Sum(e => e.Fraction);
        }

        #endregion Private methods

        #region Activate / Deactivate
        /// <summary>
        /// выполняется при получении фокуса
        /// </summary>
        protected async override Task Activated()
        {
            //любые запросы с услуги будет выполнятся из основного потока
            await Telecom.Flowmeter.Common.Extensions.DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                // The manager receives the base class's operation-status callback, and IsEnabled
                // follows whether the manager initialised. All of this runs on the dispatcher.
                SolverDeviceManager = new GasUltraSonicManager(ModbusService, NotificationService, Logger, Device_OperationStatusChanged);
                IsEnabled = SolverDeviceManager.IsInitiated;
                // InitFormDefaults runs before the commands and _deviceIdent are assigned below.
                // Its blocking register read therefore completes first.
                InitFormDefaults();
                LoadGasCompositionCommand = new DelegateCommand(LoadGasCompositionExecute);
                SaveGasCompositionCommand = new DelegateCommand(SaveGasCompositionExecute);
                ClearGasCompositionCommand = new DelegateCommand(ClearGasCompositionExecute);
                ActivateMethodsCommand = new DelegateCommand(ActivateMethodsExecute);
                // Holds the identity that SaveGasCompositionExecute uses to build its default file
                // name.
                _deviceIdent = new DeviceIdentModel
                {
                    DeviceType = ModbusService.ConnectedDevice.Device.DeviceType.Name,
                    Firmware = ModbusService.ConnectedDevice.Device.FirmWare.Version,
                    SerialNumber = ModbusService.ConnectedDevice.Device.DisplaySerialNumber
                };
            });
        }

        /// <summary>
        /// выполняется при потере фокуса
        /// </summary>
        protected async override Task Deactivated()
        {
            await Telecom.Flowmeter.Common.Extensions.DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                // Setting the method to null first makes UpdateCalcMethodInformation clear the
                // information text and return at its first check.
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

                // -1 is the "no source" value that the getters also return for unknown codes.
                TemperatureSource = -1;
                PressureSource = -1;

                TemperatureConst = 0;
                PressureConst = 0;
                AmbientPressure = 0;
                MolarMassConst = 0;
                KappaConst = 0;
                // Nulling the fractions makes the next CreateCompositionTable start every
                // component at 0.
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

                // The manager is disposed and dropped; Activated creates a new one next time.
                SolverDeviceManager?.Dispose();
                SolverDeviceManager = null;

                // Detaches the sum handler from the listed items; the list itself stays assigned.
                GasCompositionItems?.ForEach(e => e.FractionChanged -= GasComposition_OnFractionChanged);
                CalcResult = null;

            });

        }
        #endregion Activate / Deactivate

    }
}
