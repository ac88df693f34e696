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
	///     Policy of interaction with measuring instruments fluid flow Coriolis systems Liquid Coriolis
	/// </summary>
	internal sealed class LiquidCoriolisManager : SolverDeviceManager
	{
		#region Constructors

		/// <summary>
		/// The base constructor runs InitRegisters before this body, so nothing set here is visible
		/// there.
		/// </summary>
		public LiquidCoriolisManager(IModbus modbusService, INotificationService notificationService, ILogger logger, EventHandler<DeviceExchangeResult> operationStatusChanged) : base(modbusService, notificationService, logger, operationStatusChanged)
		{
		}

		#endregion


		#region Methods

		/// <summary>
		/// Maps only the five temperature, pressure and ambient pressure registers, against 39 for
		/// the gas meter. Composition, humidity and density fields of SolverSettingsDto have no
		/// register in this map.
		/// </summary>
		protected override bool InitRegisters()
		{
			try
			{
				// Still false during the base constructor call; the guard only stops a repeat call
				// from adding registers twice.
				if (IsInitiated) return true;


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


				return true;
			}
			catch (Exception e)
			{
				// No partial map is kept after a failed lookup; the error is only logged and
				// IsInitiated stays false.
				_registerMap.Clear();
				_logger.Error(e);
			}

			return false;
		}

		#endregion
	}
}
