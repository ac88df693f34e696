/*
 * Binds device registers for gas measurement settings to properties of the model held by
 * _registerMap: component fractions, humidity data, densities, calorific value, viscosity,
 * calculation methods, temperature and pressure sources, fixed values, molar mass, kappa and the
 * dry coefficient. The constructor only passes the Modbus service, notification service, logger
 * and status handler to SolverDeviceManager. InitRegisters fills the inherited _registerMap with
 * one binding per call. Each binding pairs a register, looked up by code through the inherited
 * _modbusService, with a lambda that selects a model property. The method either finishes the
 * whole list and returns true, or, on any exception, empties the map, logs the error and returns
 * false.
 */
using System;
using NLog;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Extensions;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Serialize;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Managers
{
    /// <summary>
    /// Менеджер для работы с газовым расходомером на основе трубки Пито
    /// </summary>
    internal class GasPitotManager : SolverDeviceManager
    {
        /// <summary>
        /// Конструктор 
        /// </summary>
        /// <param name="modbusService">Служба modbus</param>
        /// <param name="notificationService">Сервис уведомлений</param>
        /// <param name="logger">Логгер</param>
        /// <param name="operationStatusChanged">Обработчик статуса операции чтения/записи</param>
        public GasPitotManager(IModbus modbusService, INotificationService notificationService, ILogger logger,
            EventHandler<DeviceExchangeResult> operationStatusChanged)
                : base(modbusService, notificationService, logger, operationStatusChanged) { }

        /// <summary>
        /// Returns true when the bindings are in place and false when building them failed; after a
        /// false result the map has been cleared, not left half-filled.
        /// </summary>
        protected override bool InitRegisters()
        {
            try
            {
                // When the base class reports IsInitiated, the method returns true at once and
                // adds nothing, so this call does not register the bindings a second time.
                if (IsInitiated)
                {
                    return true;
                }
                // Each call looks up the register by its code and binds it to the property chosen
                // by the lambda; the type argument sets the value type used for that register.
                // CF_4 to CF_23 cover the component fractions in order, from CH4 through H2S.
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_4_Fraction),
                    model => model.FractionCH4);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_5_Fraction),
                    model => model.FractionC2H6);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_6_Fraction),
                    model => model.FractionC3H8);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_7_Fraction),
                    model => model.FractionC4H10i);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_8_Fraction),
                    model => model.FractionC4H10n);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_9_Fraction),
                    model => model.FractionC5H12i);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_10_Fraction),
                    model => model.FractionC5H12n);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_11_Fraction),
                    model => model.FractionC6H14);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_12_Fraction),
                    model => model.FractionC7H16);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_13_Fraction),
                    model => model.FractionC8H18);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_14_Fraction),
                    model => model.FractionO2);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_15_Fraction),
                    model => model.FractionN2);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_16_Fraction),
                    model => model.FractionHe);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_17_Fraction),
                    model => model.FractionH2);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_18_Fraction),
                    model => model.FractionAr);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_19_Fraction),
                    model => model.FractionCO2);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_20_Fraction),
                    model => model.FractionCO);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_21_Fraction),
                    model => model.FractionC2H4);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_22_Fraction),
                    model => model.FractionNH3);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_23_Fraction),
                    model => model.FractionH2S);
                // The next four codes keep the Fraction suffix in their names but are bound to
                // Humidity, HumidityType, HumidityP and HumidityT.
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_24_Fraction),
                    model => model.Humidity);
                // HumidityType uses ushort, as do VolumeCalcMethod, MassCalcMethod,
                // TemperatureSource and PressureSource; every other binding in this method uses
                // float.
                _registerMap.AddRegister<ushort>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_25_Fraction),
                    model => model.HumidityType);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_26_Fraction),
                    model => model.HumidityP);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_27_Fraction),
                    model => model.HumidityT);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_28_DensityZero),
                    model => model.DensityZero);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_29_CalorificConst),
                    model => model.Calorific);
                // Bindings are not added in code-number order: CF_0 to CF_3 come after CF_29, and
                // CF_35 and CF_36 come before CF_32 to CF_34.
                _registerMap.AddRegister<ushort>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_0_M_CALCULATION),
                    model => model.VolumeCalcMethod);
                _registerMap.AddRegister<ushort>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_1_M_CALCULATION),
                    model => model.MassCalcMethod);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_2_Density),
                    model => model.Density);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_3_Compressibility),
                    model => model.Compressibility);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_30_DensityConst),
                    model => model.DensityConst);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_31_ViscosityConst),
                    model => model.Viscosity);
                // The temperature and pressure source selectors are bound before the fixed
                // temperature, fixed pressure and ambient pressure values (CF_32 to CF_34).
                _registerMap.AddRegister<ushort>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_35_SourceT),
                    model => model.TemperatureSource);
                _registerMap.AddRegister<ushort>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_36_SourceP),
                    model => model.PressureSource);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_32_FixedT),
                    model => model.TemperatureConst);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_33_FixedP),
                    model => model.PressureConst);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_34_AmbientP),
                    model => model.AmbientPressure);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_44_Molarmass),
                    model => model.MolarMassConst);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_45_Kappa),
                    model => model.KappaConst);
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.DryCoefficient),
                    model => model.DryCoefficient);
                // CF_28_DensityZero is already bound to DensityZero above; here the same code is
                // passed again and bound to CalcDensityZero, so one register code feeds two model
                // properties.
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_28_DensityZero),
                    model => model.CalcDensityZero);
                // CF_2_Density, already bound to Density, is likewise bound a second time, here to
                // CalcDensity.
                _registerMap.AddRegister<float>(_modbusService.GetRegisterByCode(RegisterCodeEnum.CF_2_Density),
                    model => model.CalcDensity);
                // This line is reached only when every lookup and AddRegister call above has
                // succeeded.
                return true;
            }
            catch (Exception e)
            {
                // An exception from any lookup or AddRegister call ends up here; the map is
                // cleared so that the bindings added before the failure are not kept.
                _registerMap.Clear();
                // The exception is logged and not rethrown, so the caller learns of the failure
                // only through the false result.
                _logger.Error(e);
                return false;
            }
        }
    }
}
