/*
 * Binds a device's Ethernet settings (three MAC address parts, addressing mode, static IP, net
 * mask and gateway) to Modbus registers and reads or writes them as one set. The constructor wraps
 * a DeviceExchangeService in a status decorator, so every exchange raises operationStatusChanged.
 * The register map stays empty until InitRegisters succeeds. Read and write hand that map and a
 * settings object to the exchange service. After Dispose, ExchangeService is null, so reading or
 * writing then throws.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Services;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;
using RegisterModel = Telecom.Flowmeter.BusinessAccess.Models.RegisterModel;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Ethernet
{
	internal sealed class EthernetDeviceManager : IDisposable
	{
		#region Members

		private readonly RegisterPropertyCollection<EthernetSettingsDto> _registerMap = new RegisterPropertyCollection<EthernetSettingsDto>();
		private readonly ILogger _logger;
		private readonly IModbus _modbusService;

		#endregion

		#region Constructors

		/// <summary>
		/// The service, logger and junction are null-checked. The status handler is passed on to
		/// the decorator unchecked.
		/// </summary>
		public EthernetDeviceManager(IModbus modbusService, ILogger logger, EventHandler<DeviceExchangeResult> operationStatusChanged, Junction junction)
		{
			_modbusService = modbusService ?? throw new ArgumentNullException(nameof(modbusService));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
			Junction = junction ?? throw new ArgumentNullException(nameof(junction));
			var deviceExchangeService = new DeviceExchangeService(_modbusService, _logger);
			ExchangeService = new DeviceExchangeServiceWithStatusDecorator(_modbusService, deviceExchangeService, _logger, operationStatusChanged);
		}

		#endregion

		#region Properties

		public IDeviceExchangeService ExchangeService { get; private set; }

		public bool IsInitiated { get; private set; }

		Junction Junction { get; }

		#endregion

		#region Methods

		/// <summary>
		/// Builds the map once and returns true on every later call. If any lookup or add throws,
		/// the partly filled map is cleared, so a retry does not add the earlier registers twice.
		/// The error is logged and false is returned.
		/// </summary>
		public bool InitRegisters()
		{
			try
			{
				if (IsInitiated) return true;
				Func<RegisterCodeEnum, RegisterModel> canGetRegister = (RegisterCodeEnum registerCode) => _modbusService.GetRegisterByCode(registerCode);
				_registerMap.AddRegister(canGetRegister(RegisterCodeEnum.MACAddressPart0), model => model.MACAddressPart0);
				_registerMap.AddRegister(canGetRegister(RegisterCodeEnum.MACAddressPart1), model => model.MACAddressPart1);
				_registerMap.AddRegister(canGetRegister(RegisterCodeEnum.MACAddressPart2), model => model.MACAddressPart2);
				_registerMap.AddRegister(canGetRegister(RegisterCodeEnum.AddressingMode), model => model.AddressingMode);
				_registerMap.AddRegister(canGetRegister(RegisterCodeEnum.StaticIP), model => model.StaticIP);
				_registerMap.AddRegister(canGetRegister(RegisterCodeEnum.NetMask), model => model.NetMask);
				_registerMap.AddRegister(canGetRegister(RegisterCodeEnum.Gateway), model => model.Gateway);
				// This is set only after all seven registers are added, so a failure part way
				// leaves it false.
				IsInitiated = true;
			}
			catch (Exception e)
			{
				_registerMap.Clear();
				_logger.Error(e);
			}

			return IsInitiated;
		}

		#region Методы

		/// <summary>
		///     Чтение регистров из прибора
		/// </summary>
		public async Task<bool> ReadRegisters(EthernetSettingsDto settings)
		{
			var result = await ExchangeService.ReadFromDevice(_registerMap, settings);
			// True only when the exchange succeeded and also reported a true result.
			return result.IsSuccess && result.Result;
		}

		/// <summary>
		///     Запись регистров в прибор
		/// </summary>
		public async Task<bool> WriteRegisters(EthernetSettingsDto settings)
		{
			var result = await ExchangeService.WriteToDevice(_registerMap, settings);
			// Only the exchange's success flag counts here. No result value is checked.
			return result.IsSuccess;
		}

		public void Dispose()
		{
			// A second call does nothing, because the first one set the property to null.
			ExchangeService?.Dispose();
			ExchangeService = null;
		}

		#endregion

		#endregion
	}
}
