/*
 * Reads and writes a device's archive and event-log settings over Modbus, moving values between
 * device registers and an ArchiveSettingsDto. InitRegisters must succeed first: it looks up five
 * registers once, keeps all five in a list for single-register writes, and binds four of them to
 * DTO properties for a bulk read. ReadRegisters fills the DTO through the exchange service, which
 * the constructor builds as a status decorator around a plain exchange service. Each Write method
 * and ClearHistoryData sends one DTO field to its own register, and only while the Modbus
 * connection is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Services;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Archive
{
    internal sealed class ArchiveDeviceManager: IDisposable
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Holds all five looked-up registers, including ClearingFlags; the Write methods and
        /// ClearHistoryData find their register here by code, so it stays empty until InitRegisters
        /// succeeds.
        /// </summary>
        private List<RegisterModel> _archiveRegisters = new List<RegisterModel>();
        /// <summary>
        /// Binds four registers to DTO properties for ReadRegisters; ClearingFlags is not in it, so
        /// a read never fills settings.ClearingFlags.
        /// </summary>
        private RegisterPropertyCollection<ArchiveSettingsDto> _archiveRegistersMap = new RegisterPropertyCollection<ArchiveSettingsDto>();
        private readonly IModbus _modbusService;

        public IDeviceExchangeService ExchangeService { get; private set; }
        public bool IsInitiated { get; private set; }

        
        public ArchiveDeviceManager(IModbus modbusService, ILogger logger, EventHandler<DeviceExchangeResult> operationStatusChanged)
        {
            if (modbusService == null)
            {
                throw new ArgumentNullException(nameof(modbusService));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            _modbusService = modbusService;
            _logger = logger;
            // The decorator on the next line wraps this plain service and receives
            // operationStatusChanged, which is not null-checked; callers reach only the decorator,
            // through ExchangeService.
            DeviceExchangeService parentExchangeService = new DeviceExchangeService(_modbusService, _logger);
            ExchangeService = new DeviceExchangeServiceWithStatusDecorator(_modbusService, parentExchangeService, _logger, operationStatusChanged);
        }
        public bool InitRegisters()
        {
            try
            {
                // Repeat calls return at once, so registers are looked up and added only once.
                if (IsInitiated)
                {
                    return true;
                }
                
                // Any exception from a lookup lands in the catch below and leaves IsInitiated
                // false.
                Func<RegisterCodeEnum, RegisterModel> getRegisterByCode = registerCode  => _modbusService.GetRegisterByCode(registerCode);
                
                _archiveRegisters.Add(getRegisterByCode(RegisterCodeEnum.ArchiveConfig));
                _archiveRegisters.Add(getRegisterByCode(RegisterCodeEnum.EventLogConfig));
                _archiveRegisters.Add(getRegisterByCode(RegisterCodeEnum.ArchiveRecordTime));
                _archiveRegisters.Add(getRegisterByCode(RegisterCodeEnum.ArchiveCustomInterval));
                _archiveRegisters.Add(getRegisterByCode(RegisterCodeEnum.ClearingFlags));

                // Each register is looked up again for the map; the lambda names which DTO
                // property that register reads into.
                _archiveRegistersMap.AddRegister(getRegisterByCode(RegisterCodeEnum.ArchiveConfig), model => model.ArchiveConfig );
                _archiveRegistersMap.AddRegister(getRegisterByCode(RegisterCodeEnum.EventLogConfig), model => model.EventLogConfig );
                _archiveRegistersMap.AddRegister(getRegisterByCode(RegisterCodeEnum.ArchiveRecordTime), model => model.ArchiveRecordTime );
                _archiveRegistersMap.AddRegister(getRegisterByCode(RegisterCodeEnum.ArchiveCustomInterval), model => model.CustomArchiveInterval );

                IsInitiated = true;
            }
            catch (Exception exception)
            {
                // Drops registers added before the failure; the error is logged and the method
                // returns false instead of throwing.
                _archiveRegisters.Clear();
                _logger.Error(exception);
            }

            return IsInitiated;
        }
        public async Task<bool> ReadRegisters(ArchiveSettingsDto settings)
        {
            // No connection check here; the result is true only when the exchange succeeded and
            // reported true. ExchangeService is null after Dispose, so this must not run then.
            var promise = await ExchangeService.ReadFromDevice(_archiveRegistersMap, settings);
            return promise.IsSuccess && promise.Result;
        }
        public async Task<bool> ClearHistoryData(ArchiveSettingsDto settings)
        {
            // A closed connection gives false without writing or throwing.
            if (!_modbusService.IsConnected)
            {
                return false;
            }
            // First throws InvalidOperationException if InitRegisters has not succeeded, because
            // the list is then empty.
            RegisterModel register = _archiveRegisters.First(registerCode => registerCode.RegisterCode?.Code == RegisterCodeEnum.ClearingFlags);
            var resultPromise = await _modbusService.WriteRegisterAsync(register, settings.ClearingFlags, true);
            if (!resultPromise.IsSuccess)
            {
                // A failed write surfaces as the exception carried in the result, so past this
                // point the method returns only true.
                throw resultPromise.InnerException;
            }

            return resultPromise.IsSuccess;
        }
        public async Task<bool> WriteArchiveConfig(ArchiveSettingsDto settings)
        {
            if (!_modbusService.IsConnected)
            {
                return false;
            }
            RegisterModel register = _archiveRegisters.First(registerCode => registerCode.RegisterCode?.Code == RegisterCodeEnum.ArchiveConfig);
            // Writes the 16-bit ArchiveConfig value unchanged; the other Write methods follow the
            // same pattern with a different register and DTO field.
            var resultPromise = await _modbusService.WriteRegisterAsync(register, settings.ArchiveConfig, true);
            if (!resultPromise.IsSuccess)
            {
                throw resultPromise.InnerException;
            }

            return resultPromise.IsSuccess;
        }
        public async Task<bool> WriteEventConfig(ArchiveSettingsDto settings)
        {
            if (!_modbusService.IsConnected)
            {
                return false;
            }
            RegisterModel register = _archiveRegisters.First(registerCode => registerCode.RegisterCode?.Code == RegisterCodeEnum.EventLogConfig);
            var resultPromise = await _modbusService.WriteRegisterAsync(register, settings.EventLogConfig, true);
            if (!resultPromise.IsSuccess)
            {
                throw resultPromise.InnerException;
            }

            return resultPromise.IsSuccess;
        }
        public async Task<bool> WriteArchiveInterval(ArchiveSettingsDto settings)
        {
            if (!_modbusService.IsConnected)
            {
                return false;
            }
            RegisterModel register = _archiveRegisters.First(registerCode => registerCode.RegisterCode?.Code == RegisterCodeEnum.ArchiveCustomInterval);
            // CustomArchiveInterval is a uint, unlike the ushort config words written by the
            // methods above.
            var resultPromise = await _modbusService.WriteRegisterAsync(register, settings.CustomArchiveInterval, true);
            if (!resultPromise.IsSuccess)
            {
                throw resultPromise.InnerException;
            }

            return resultPromise.IsSuccess;
        }
        public async Task<bool> WriteArchiveRecordTime(ArchiveSettingsDto settings)
        {

            if (!_modbusService.IsConnected)
            {
                return false;
            }
            RegisterModel register = _archiveRegisters.First(registerCode => registerCode.RegisterCode?.Code == RegisterCodeEnum.ArchiveRecordTime);
            // The written value is the setting plus 0x40; for example, ArchiveRecordTime 5 is
            // written as 0x45 (69).
            var resultPromise = await _modbusService.WriteRegisterAsync(register, settings.ArchiveRecordTime + 0x40, true);
            if (!resultPromise.IsSuccess)
            {
                throw resultPromise.InnerException;
            }

            return resultPromise.IsSuccess;
        }

        public void Dispose()
        {
            // Only the exchange service is released; the Modbus service and logger came from the
            // caller and are left untouched.
            ExchangeService?.Dispose();
            ExchangeService = null;
        }
    }
}
