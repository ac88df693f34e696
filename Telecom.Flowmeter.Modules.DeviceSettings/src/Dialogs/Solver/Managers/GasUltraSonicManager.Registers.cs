using System;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Serialize;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Services;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Managers
{
	/// <summary>
	///     Policy of interaction with measuring instruments flow gas ultrasound systems ADM01
	/// </summary>
	internal sealed partial class GasUltraSonicManager : SolverDeviceManager
	{
		#region Methods

		/// <summary>
		/// Binds each device register code to a SolverSettingsDto property: 20 gas component
		/// fractions, humidity, density, calorific value, calculation methods, compressibility,
		/// viscosity, temperature and pressure sources with their constants, ambient pressure,
		/// molar mass and adiabatic index. That is 39 registers in all. ReadRegisters and
		/// WriteRegisters exchange this map, and the result becomes IsInitiated.
		/// </summary>
		protected override bool InitRegisters()
		{
			try
			{
				// When called from the base constructor, IsInitiated is still false, so this guard
				// matters only for a later direct call. It stops the same registers from being
				// added twice.
				if (IsInitiated) return true;


				//Фракция CH4, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionCH4), model => model.FractionCH4);

				//Фракция C2H6, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionC2H6), model => model.FractionC2H6);

				//Фракция C3H8, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionC3H8), model => model.FractionC3H8);

				//Фракция C4H10i, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionC4H10i), model => model.FractionC4H10i);

				//Фракция C4H10n, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionC4H10n), model => model.FractionC4H10n);

				//Фракция C5H12i, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionC5H12i), model => model.FractionC5H12i);

				//Фракция C5H12n, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionC5H12n), model => model.FractionC5H12n);

				//Фракция C6H14, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionC6H14), model => model.FractionC6H14);

				//Фракция C7H16, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionC7H16), model => model.FractionC7H16);

				//Фракция C8H18, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionC8H18), model => model.FractionC8H18);

				//Фракция O2, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionO2), model => model.FractionO2);

				//Фракция N2, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionN2), model => model.FractionN2);

				//Фракция He, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionHe), model => model.FractionHe);

				//Фракция H2, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionH2), model => model.FractionH2);

				//Фракция Ar, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionAr), model => model.FractionAr);

				//Фракция CO2, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionCO2), model => model.FractionCO2);

				//Фракция CO, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionCO), model => model.FractionCO);

				//Фракция C2H4, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionC2H4), model => model.FractionC2H4);

				//Фракция NH3, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionNH3), model => model.FractionNH3);

				//Фракция H2S, мольные доли в величинах с плавающей точкой, с фиксированными значениями
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.FractionH2S), model => model.FractionH2S);


				//Влажность, б/р (массовые доли, фиксированные)
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.Humidity), model => model.Humidity);

				//Типовой метод учета влаги в газе 
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.HumidityType), model => model.HumidityType);

				//Для типового метода «По точке росы» параметр определяет давление насыщения водяных паров, МПа;  Для типового метода «По влагосодержанию раствора ХОВ» параметр определяет давление насыщения водяных паров при 20°С, МПа;
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.HumidityP), model => model.HumidityP);

				//Для типового метода «По точке росы» параметр определяет точку росы водяных паров (влагосодержание), °С; Для типового метода «По влагосодержанию раствора ХОВ» параметр определяет массовую концентрацию паров воды в растворе ХОВ (полиэтиленгликоль, диэтиленгликоль, триэтиленгликоль), кг/м3
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.HumidityT), model => model.HumidityT);


				//Плотность при учетных условиях в Паскалях, кг/м3 (массовая доля), значения с плавающей точкой, фиксированные
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.DensityZero), model => model.DensityZero);

				//Теплота сгорания газа при учетных условиях 101 325 Па и 20 °С, кДж/м 3, с плавающей точкой, фиксированные
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.Calorific), model => model.Calorific);


				//Типовой метод расчета объемного расхода газа,ушинт/дискрет
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.VolumeCalcMethod), model => model.VolumeCalcMethod);

				//Типовой метод расчета массового расхода газа, ушинт/дискрет
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.MassCalcMethod), model => model.MassCalcMethod);


				//Плотность при условиях измерений в Паскалях, кг/м3 (массовая доля), значения с плавающей точкой
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.Density), model => model.Density);

				//Сжимаемость при условиях измерений в безразмерных единицах, значения с плавающей точкой, фиксированные
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.Compressibility), model => model.Compressibility);


				//Плотность для текущих условий при постоянных P и T, кг/м3
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.DensityConst), model => model.DensityConst);

				//Вязкость среды, Н*с/м2, значения с плавающей точкой, фиксированные
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.Viscosity), model => model.Viscosity);


				//Источник температуры, Кельвины, ввод целочисленных значений
				//0: Константа
				//1: Преобразователь температуры 1
				//2: Преобразователь температуры 2
				//3: Преобразователь температуры 3
				//4-15: Input 1-15
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.TemperatureSource), model => model.TemperatureSource);

				//Источник давления
				//0: Константа
				//1: Преобразователь Давления 1
				//2: Преобразователь Давления 2
				//3: Преобразователь Давления 3
				//4-15: Input 1-15
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.PressureSource), model => model.PressureSource);

				//Отображение заданной константы, floating point notation
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.TemperatureConst), model => model.TemperatureConst);

				//Заданная константа, в Паскалях, floating point notation
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.PressureConst), model => model.PressureConst);


				//Атмосферное давление, в Паскалях, floating point notation
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.AmbientPressure), model => model.AmbientPressure);


				//Эквивалент молярной массы для постоянного состава
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.MolarMassConst), model => model.MolarMassConst);

				//Показатель адиабаты, фиксированный
				_registerMap.AddRegister(_modbusService.GetRegisterByCode(RegisterCodeEnum.KappaConst), model => model.KappaConst);
				// Reached only when every register lookup and add succeeded.
				return true;
			}
			catch (Exception e)
			{
				// A failure part way through leaves some registers added. Clearing them means no
				// partial map is kept.
				_registerMap.Clear();
				// The error is logged and not rethrown, so construction still completes, with
				// IsInitiated false.
				_logger.Error(e);
			}

			// Reached only after an exception.
			return false;
		}

		#endregion
	}
}
