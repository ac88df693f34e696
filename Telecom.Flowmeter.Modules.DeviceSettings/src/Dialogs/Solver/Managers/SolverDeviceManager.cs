/*
 * Base for the solver device managers. It maps SolverSettingsDto properties to Modbus registers
 * and reads or writes them through a status-reporting exchange service. Each subclass fills
 * _registerMap in InitRegisters. The base constructor calls that method, so an override runs
 * before the subclass constructor body and can rely only on base fields. A failed read shows an
 * error notification; a failed write only returns false.
 */
using NLog;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telecom.Flowmeter.Common.Serialize;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Modules.DeviceSettings.Services;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Managers
{
	internal abstract class SolverDeviceManager : IDisposable
	{
		#region Members

		protected readonly RegisterPropertyCollection<SolverSettingsDto> _registerMap = new RegisterPropertyCollection<SolverSettingsDto>();
		protected readonly ILogger _logger;
		protected readonly IModbus _modbusService;
		protected readonly INotificationService _notificationService;

		#endregion

		/// <summary>
		/// None of the arguments are null-checked. The fields must be assigned before InitRegisters
		/// runs, because the overrides call _modbusService and _registerMap.
		/// </summary>
		public SolverDeviceManager(IModbus modbusService, INotificationService notificationService, ILogger logger, EventHandler<DeviceExchangeResult> operationStatusChanged)
		{
			_notificationService = notificationService;
			_modbusService = modbusService;
			_logger = logger;
			var deviceExchangeService = new DeviceExchangeService(_modbusService, _logger);
			ExchangeService = new DeviceExchangeServiceWithStatusDecorator(_modbusService, deviceExchangeService, _logger, operationStatusChanged);
			IsInitiated = InitRegisters();
		}

		/// <summary>
		/// On success, return true with the map filled. On failure, clear the map, log the error
		/// and return false, as the subclasses do.
		/// </summary>
		protected abstract bool InitRegisters();

		public IDeviceExchangeService ExchangeService { get; private set; }

		/// <summary>
		/// Set only once, from the constructor's InitRegisters call.
		/// </summary>
		public bool IsInitiated { get; private set; }

		public async Task<bool> ReadRegisters(SolverSettingsDto settings)
		{
			var result = await ExchangeService.ReadFromDevice(_registerMap, settings);
			// A read that was refused (no map, device offline) comes back as a successful promise
			// holding false, so both must hold. Only read failures show a user-visible error;
			// WriteRegisters reports failure through its return value alone.
			var isRead = result.IsSuccess && result.Result;
			if (!isRead) _notificationService.ShowError(Resources.ErrorReadFromDevice, true);
			return isRead;
		}

		/// <summary>
		/// A failed write shows no notification. Callers must check the returned value.
		/// </summary>
		public async Task<bool> WriteRegisters(SolverSettingsDto settings)
		{
			var result = await ExchangeService.WriteToDevice(_registerMap, settings);
			return result.IsSuccess;
		}

		public void Dispose()
		{
			// After this, ExchangeService is null, so reading or writing throws.
			ExchangeService?.Dispose();
			ExchangeService = null;
		}
	}
}
