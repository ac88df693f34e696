/*
 * Builds the register map for the external display's settings so the base manager can move them to
 * and from the device as one Dto. The constructor maps fifteen register codes, one per Dto
 * property. It reports success through IsInitiated and clears the map on any failure. The Map
 * helper only fixes the flag passed to AddRegister.
 */
using System;
using System.Linq.Expressions;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Components.Settings
{
    /// <summary>
    /// Reads and writes the external display's settings block: interface language, screen timing,
    /// key click and the Modbus master settings it polls the flowmeter with.
    /// </summary>
    internal sealed class SettingsDeviceManager : BaseDeviceManager<SettingsDeviceManager.Dto>
    {
        /// <summary>
        /// Each field holds the raw ushort of one register; turning codes into labels is left to
        /// the caller.
        /// </summary>
        internal sealed class Dto
        {
            public ushort Language { get; set; }
            public ushort ShiftPeriod { get; set; }
            public ushort SleepModeTime { get; set; }
            public ushort ClickSignal { get; set; }
            public ushort DeviceType { get; set; }
            public ushort ModbusMode { get; set; }
            public ushort SlaveAddress { get; set; }
            public ushort BaudRateIndex { get; set; }
            public ushort Parity { get; set; }
            public ushort StopBit { get; set; }
            public ushort ScanRate { get; set; }
            public ushort DelayPolls { get; set; }
            public ushort ResponseTout { get; set; }
            public ushort LineTermination { get; set; }
            public ushort ByteOrder { get; set; }
        }

        /// <summary>
        /// IsInitiated is set once every register was found on the connected device; a failure is
        /// logged and leaves it false.
        /// </summary>
        public SettingsDeviceManager(IModbus modbusService, ILogger logger) : base(modbusService, logger)
        {
            try
            {
                // Each line binds one register code to one property; if any call throws, the later
                // ones are skipped and the catch below takes over.
                Map(RegisterCodeEnum.ExternalDisplayLanguage, model => model.Language);
                Map(RegisterCodeEnum.ExternalDisplayShiftPeriod, model => model.ShiftPeriod);
                Map(RegisterCodeEnum.ExternalDisplaySleepModeTime, model => model.SleepModeTime);
                Map(RegisterCodeEnum.ExternalDisplayClickSignal, model => model.ClickSignal);
                Map(RegisterCodeEnum.ExternalDisplayDeviceType, model => model.DeviceType);
                Map(RegisterCodeEnum.ExternalDisplayModbusMode, model => model.ModbusMode);
                Map(RegisterCodeEnum.ExternalDisplaySlaveAddress, model => model.SlaveAddress);
                Map(RegisterCodeEnum.ExternalDisplayBaudRateIndex, model => model.BaudRateIndex);
                Map(RegisterCodeEnum.ExternalDisplayParity, model => model.Parity);
                Map(RegisterCodeEnum.ExternalDisplayStopBit, model => model.StopBit);
                Map(RegisterCodeEnum.ExternalDisplayScanRate, model => model.ScanRate);
                Map(RegisterCodeEnum.ExternalDisplayDelayPolls, model => model.DelayPolls);
                Map(RegisterCodeEnum.ExternalDisplayResponseTout, model => model.ResponseTout);
                Map(RegisterCodeEnum.ExternalDisplayLineTermination, model => model.LineTermination);
                Map(RegisterCodeEnum.ExternalDisplayByteOrder, model => model.ByteOrder);

                // Reached only when all fifteen mappings succeeded.
                IsInitiated = true;
            }
            catch (Exception ex)
            {
                // Clearing removes the registers mapped before the failure, so a partial block is
                // never read or written.
                ClearRegistersMap();
                _logger.Error(ex);
            }
        }

        /// <summary>
        /// Passes the same third argument for every register, which keeps the fifteen lines above
        /// uniform.
        /// </summary>
        private void Map<TProperty>(RegisterCodeEnum code, Expression<Func<Dto, TProperty>> property) => AddRegister(code, property, true);
    }
}
