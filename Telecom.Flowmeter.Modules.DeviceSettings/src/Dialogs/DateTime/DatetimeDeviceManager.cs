/*
 * Reads and writes a flowmeter's date and time settings over Modbus. InitRegisters must succeed
 * first: it looks up registers by code and fills three groups. Two time registers serve the
 * time-sync methods, and GPS and DST maps tie each register to a property of DatetimeSettingsDto.
 * The GPS and DST methods hand those maps to ExchangeService. The two sync methods instead write a
 * time value and then set a bit in the system control register directly through the Modbus
 * service. Dispose nulls ExchangeService, so the GPS and DST methods must not be called after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Modules.DeviceSettings.Properties;
using Telecom.Flowmeter.Modules.DeviceSettings.Services;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DateTime
{
    /// <summary>
    /// The primary-constructor parameters are stored in fields and also used directly by the
    /// ExchangeService initializer below.
    /// </summary>
    internal sealed class DatetimeDeviceManager(
        IModbus modbusService,
        INotificationService notificationService,
        NLog.ILogger logger,
        EventHandler<DeviceExchangeResult>? operationStatusChanged) : IDisposable
    {
        private readonly IModbus _modbusService = modbusService;
        private readonly NLog.ILogger _logger = logger;
        private readonly INotificationService _notificationService = notificationService;
        private readonly EventHandler<DeviceExchangeResult>? _operationStatusChanged = operationStatusChanged;

        /// <summary>
        /// Built once at construction: the plain DeviceExchangeService is passed into
        /// DeviceExchangeServiceWithStatusDecorator together with the status handler, and every GPS
        /// and DST exchange goes through this outer object.
        /// </summary>
        public IDeviceExchangeService? ExchangeService { get; private set; } = new DeviceExchangeServiceWithStatusDecorator(
            modbusService,
            new DeviceExchangeService(modbusService, logger),
            logger,
            operationStatusChanged);

        public bool IsInitiated { get; private set; }

        /// <summary>
        /// Holds the FlowmeterTime and SystemControl registers; the sync methods find them by code,
        /// so they rely on InitRegisters having filled this list.
        /// </summary>
        private List<RegisterModel> _timeRegisters = [];
        /// <summary>
        /// Each entry pairs a register with a lambda selecting the DatetimeSettingsDto property it
        /// reads into or writes from.
        /// </summary>
        private RegisterPropertyCollection<DatetimeSettingsDto> _gpsRegistersMap = [];
        private RegisterPropertyCollection<DatetimeSettingsDto> _dstRegistersMap = [];


        public bool InitRegisters()
        {
            try
            {
                // Repeated calls after a success return at once, so the lists and maps are not
                // filled a second time.
                if (IsInitiated)
                {
                    return true;
                }

                RegisterModel GetReg(RegisterCodeEnum registerCode)
                {
                    return _modbusService.GetRegisterByCode(registerCode);
                }

                //time
                _timeRegisters.Add(GetReg(RegisterCodeEnum.FlowmeterTime));
                _timeRegisters.Add(GetReg(RegisterCodeEnum.SystemControl));

                //gps
                _gpsRegistersMap.AddRegister(GetReg(RegisterCodeEnum.GpsTimeZone), model => model.TimeZoneOffset);
                _gpsRegistersMap.AddRegister(GetReg(RegisterCodeEnum.GpsTimeCorrectionMode), model => model.CorrectionByGps);

                //dst
                _dstRegistersMap.AddRegister(GetReg(RegisterCodeEnum.DstTimeMarksSummer), model => model.SummerTime);
                _dstRegistersMap.AddRegister(GetReg(RegisterCodeEnum.DstTimeMarksWinter), model => model.WinterTime);
                _dstRegistersMap.AddRegister(GetReg(RegisterCodeEnum.DstTimeMarksEnable), model => model.IsDstEnabled);

                IsInitiated = true;
            }
            catch (Exception ex)
            {
                // IsInitiated stays false, so the method returns false after the cause is logged.
                _timeRegisters.Clear();
                _logger.Error(ex);
            }

            return IsInitiated;
        }

        public async Task<bool> ReadGpsData(DatetimeSettingsDto settings)
        {
            var result = await ExchangeService!.ReadFromDevice(_gpsRegistersMap, settings);
            // A read counts only when the exchange succeeded and its Result flag is also true; the
            // write methods check IsSuccess alone.
            return result.IsSuccess && result.Result;
        }

        public async Task<bool> WriteGpsData(DatetimeSettingsDto settings)
        {
            var result = await ExchangeService!.WriteToDevice(_gpsRegistersMap, settings);
            return result.IsSuccess;
        }

        public async Task<bool> ReadDstData(DatetimeSettingsDto settings)
        {
            var result = await ExchangeService!.ReadFromDevice(_dstRegistersMap, settings);
            return result.IsSuccess && result.Result;
        }

        public async Task<bool> WriteDstData(DatetimeSettingsDto settings)
        {
            var result = await ExchangeService!.WriteToDevice(_dstRegistersMap, settings);
            return result.IsSuccess;
        }

        public async Task<bool> SyncTimeManual(DatetimeSettingsDto settings)
        {
            // With no connection the method returns false without any notification or log entry.
            if (!_modbusService.IsConnected)
            {
                return false;
            }

            try
            {
                RegisterModel GetReg(RegisterCodeEnum registerCode)
                {
                    // First throws InvalidOperationException when InitRegisters has not filled the
                    // list; the catch below turns that into an error notice and false.
                    return _timeRegisters.First(e => e.RegisterCode?.Code == registerCode);
                }

                var regFlowmeterTime = GetReg(RegisterCodeEnum.FlowmeterTime);
                var regSystemControl = GetReg(RegisterCodeEnum.SystemControl);

                // The current SystemControl value is read so the later write changes only one bit.
                var systemControlPromise = await _modbusService.ReadHoldingRegisterAsync(regSystemControl);
                var systemControlValue = systemControlPromise.Result;

                // Only a 16-bit unsigned SystemControl register is handled; any other type throws
                // and ends in the catch, so nothing is written.
                if (systemControlValue.RegisterSystemType != typeof(ushort))
                {
                    throw new NotImplementedException("Type of SystemControl register is not supported");
                }

                var sysControl = (ushort)ModbusConverter.Convert(systemControlValue.Value,
                    systemControlValue.RegisterSystemType);

                // ORs in bit 10 (1024) and keeps the other bits: for example 0x0003 becomes
                // 0x0403, and 0x0403 stays 0x0403.
                var newSysControl = ModbusConverter.Convert((ushort)(sysControl | (1 << 10)));
                var regValue = ModbusConverter.Convert(
                    ModbusConverter.ConvertDate(settings.TimeToWrite));

                // The time register is written first. The control register is written only after
                // that write succeeds, so a failed time write leaves SystemControl unchanged.
                var promiseTimeChanged = await _modbusService.WriteRegisterAsync(regFlowmeterTime, regValue);
                if (!promiseTimeChanged.IsSuccess)
                {
                    // The failed promise's inner exception is rethrown so the catch shows it to
                    // the user and logs it.
                    throw promiseTimeChanged.InnerException!;
                }

                var promiseSysControlChanged = await _modbusService.WriteRegisterAsync(regSystemControl, newSysControl);
                if (!promiseSysControlChanged.IsSuccess)
                {
                    throw promiseSysControlChanged.InnerException!;
                }

                // Every failure path throws before this point, so this returns true.
                return promiseSysControlChanged.IsSuccess;
            }
            catch (Exception ex)
            {
                // The error is both shown through the notification service and logged with the
                // write-failure message.
                _notificationService.ShowError(ex, true);
                _logger.Error(ex, Resources.MessageDeviceSettingsWriteFail);
                return false;
            }
        }

        /// <summary>
        /// Same steps as SyncTimeManual, but the written value is taken from the PC clock rather
        /// than from the settings object.
        /// </summary>
        public async Task<bool> SyncTimeWithPc()
        {
            if (!_modbusService.IsConnected)
            {
                return false;
            }

            try
            {
                RegisterModel GetReg(RegisterCodeEnum registerCode)
                {
                    return _timeRegisters.First(e => e.RegisterCode?.Code == registerCode);
                }

                var regFlowmeterTime = GetReg(RegisterCodeEnum.FlowmeterTime);
                var regSystemControl = GetReg(RegisterCodeEnum.SystemControl);

                var systemControlPromise = await _modbusService.ReadHoldingRegisterAsync(regSystemControl);
                var systemControlValue = systemControlPromise.Result;

                if (systemControlValue.RegisterSystemType != typeof(ushort))
                {
                    throw new NotImplementedException("Type of SystemControl register is not supported");
                }

                var sysControl = (ushort)ModbusConverter.Convert(systemControlValue.Value,
                    systemControlValue.RegisterSystemType);

                var newSysControl = ModbusConverter.Convert((ushort)(sysControl | (1 << 10)));
                // DateTime.Now is the PC's local time, captured when this line runs, after the
                // SystemControl read has completed.
                var regValue = ModbusConverter.Convert(
                    ModbusConverter.ConvertDate(System.DateTime.Now));

                var promiseTimeChanged = await _modbusService.WriteRegisterAsync(regFlowmeterTime, regValue);
                if (!promiseTimeChanged.IsSuccess)
                {
                    throw promiseTimeChanged.InnerException!;
                }

                var promiseSysControlChanged = await _modbusService.WriteRegisterAsync(regSystemControl, newSysControl);
                if (!promiseSysControlChanged.IsSuccess)
                {
                    throw promiseSysControlChanged.InnerException!;
                }

                return promiseSysControlChanged.IsSuccess;
            }
            catch (Exception ex)
            {
                _notificationService.ShowError(ex, true);
                _logger.Error(ex, Resources.MessageDeviceSettingsWriteFail);
                return false;
            }
        }

        public void Dispose()
        {
            // The null-conditional call lets Dispose run more than once without error.
            ExchangeService?.Dispose();
            ExchangeService = null;
        }
    }
}
