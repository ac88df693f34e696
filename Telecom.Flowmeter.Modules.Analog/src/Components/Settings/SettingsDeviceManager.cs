/*
 * Maps the analog module's settings onto one Dto and moves them between the Dto and the device
 * group by group. The base manager holds a single shared register map. Each MapX method clears
 * that map and adds only its own group, and each public read or write except calibration calls its
 * MapX first, so the map it uses is the one it just set. Calibration builds its own
 * RegisterPropertyCollection on every call and hands it straight to ExchangeService, which leaves
 * the shared map unchanged.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings
{
    /// <summary>
    /// Reads and writes the analog module's register groups: the status register, the UART (RS232)
    /// port, the slave (RS485) port with its polling and current output settings, the measured
    /// value range and the output calibration. Each call maps only its own group's registers.
    /// </summary>
    internal sealed class SettingsDeviceManager : BaseDeviceManager<SettingsDeviceManager.Dto>
    {
        internal sealed class Dto
        {
            public ushort DeviceStatus { get; set; }
            public ushort BaseAddressRS232 { get; set; }
            public uint BaudRateRS232 { get; set; }
            public ushort ParityRS232 { get; set; }
            public ushort StopBitsRS232 { get; set; }
            public ushort BaseAddressRS485 { get; set; }
            public uint BaudRateRS485 { get; set; }
            public ushort ParityRS485 { get; set; }
            public ushort StopBitsRS485 { get; set; }
            public ushort PollSlavePeriod { get; set; }
            public ushort RegisterSlaveAddress { get; set; }
            public ushort RegisterSlaveFormat { get; set; }
            /// <summary>
            /// CurrentOutputMode and TestCurrent are mapped both in MapSlave and in Calibration, so
            /// the slave calls and the calibration calls both carry them.
            /// </summary>
            public ushort CurrentOutputMode { get; set; }
            public float TestCurrent { get; set; }
            public float MinValue { get; set; }
            public float MaxValue { get; set; }
            public ushort OffsetAdjust { get; set; }
            public ushort GainAdjust { get; set; }
        }

        /// <summary>
        /// IsInitiated is set once every group's registers were found on the connected device; a
        /// failure is logged and leaves it false.
        /// </summary>
        public SettingsDeviceManager(IModbus modbusService, ILogger logger) : base(modbusService, logger)
        {
            try
            {
                // Each Map call clears the map before adding its registers, so running them in
                // turn only proves that every group can be mapped; none of these maps is kept.
                MapStatus();
                MapUart();
                MapSlave();
                MapRanges();
                // Building the calibration collection here lets the same catch handle a failure in
                // its mapping; the collection itself is discarded.
                Calibration();
                // This leaves no group mapped, so each later read or write starts from the group
                // its own MapX sets.
                ClearRegistersMap();

                IsInitiated = true;
            }
            catch (Exception ex)
            {
                // Drops whatever part of a group was mapped before the exception.
                ClearRegistersMap();
                _logger.Error(ex);
            }
        }

        /// <summary>
        /// Every register mapped through this helper gets the same true flag; Calibration passes
        /// true directly because it fills its own collection.
        /// </summary>
        private void Map<TProperty>(RegisterCodeEnum code, Expression<Func<Dto, TProperty>> property) => AddRegister(code, property, true);

        private void MapStatus()
        {
            ClearRegistersMap();
            Map(RegisterCodeEnum.DeviceStatus, model => model.DeviceStatus);
        }

        private void MapUart()
        {
            ClearRegistersMap();
            Map(RegisterCodeEnum.BaseAddressRS232, model => model.BaseAddressRS232);
            Map(RegisterCodeEnum.BaudRateRS232, model => model.BaudRateRS232);
            Map(RegisterCodeEnum.ParityRS232, model => model.ParityRS232);
            Map(RegisterCodeEnum.StopBitsRS232, model => model.StopBitsRS232);
        }

        private void MapSlave()
        {
            ClearRegistersMap();
            Map(RegisterCodeEnum.BaseAddressRS485, model => model.BaseAddressRS485);
            Map(RegisterCodeEnum.BaudRateRS485, model => model.BaudRateRS485);
            Map(RegisterCodeEnum.ParityRS485, model => model.ParityRS485);
            Map(RegisterCodeEnum.StopBitsRS485, model => model.StopBitsRS485);
            Map(RegisterCodeEnum.PollSlavePeriod, model => model.PollSlavePeriod);
            Map(RegisterCodeEnum.RegisterSlaveAddress, model => model.RegisterSlaveAddress);
            Map(RegisterCodeEnum.RegisterSlaveFormat, model => model.RegisterSlaveFormat);
            Map(RegisterCodeEnum.CurrentOutputMode, model => model.CurrentOutputMode);
            Map(RegisterCodeEnum.TestCurrent, model => model.TestCurrent);
        }

        private void MapRanges()
        {
            ClearRegistersMap();
            Map(RegisterCodeEnum.MinMeasuredValue, model => model.MinValue);
            Map(RegisterCodeEnum.MaxMeasuredValue, model => model.MaxValue);
        }

        /// <summary>
        /// The calibration group: output mode, test current and the offset and gain adjustments.
        /// </summary>
        private RegisterPropertyCollection<Dto> Calibration()
        {
            // A new collection is built on each call, so the base manager's shared map is left
            // unchanged.
            var map = new RegisterPropertyCollection<Dto>();
            map.AddRegister(RegisterCodeEnum.CurrentOutputMode, model => model.CurrentOutputMode, true);
            map.AddRegister(RegisterCodeEnum.TestCurrent, model => model.TestCurrent, true);
            map.AddRegister(RegisterCodeEnum.OffsetAdjust, model => model.OffsetAdjust, true);
            map.AddRegister(RegisterCodeEnum.GainAdjust, model => model.GainAdjust, true);
            return map;
        }

        public Task<PromiseResult<Dto>> ReadDeviceStatus()
        {
            // Mapping first replaces whatever group a previous call left mapped. For example, the
            // nine slave registers left by ReadRegistersOfSlave give way to the single status
            // register before this read.
            MapStatus();
            return ReadRegisters();
        }

        public Task<PromiseResult<Dto>> ReadRegistersOfUart()
        {
            MapUart();
            return ReadRegisters();
        }

        public Task<bool> WriteRegistersOfUart(Dto dto)
        {
            MapUart();
            // The map set by MapUart decides which properties of dto are written; dto's other
            // groups are not mapped for this write.
            return WriteRegisters(dto, true);
        }

        public Task<PromiseResult<Dto>> ReadRegistersOfSlave()
        {
            MapSlave();
            return ReadRegisters();
        }

        public Task<bool> WriteRegistersOfSlave(Dto dto)
        {
            MapSlave();
            return WriteRegisters(dto, true);
        }

        public Task<PromiseResult<Dto>> ReadRegistersRanges()
        {
            MapRanges();
            return ReadRegisters();
        }

        public Task<bool> WriteRegistersRanges(Dto dto)
        {
            MapRanges();
            return WriteRegisters(dto, true);
        }

        public Task<PromiseResult<Dto>> ReadRegistersOfCalibration()
        {
            // Reads through ExchangeService with the calibration collection instead of
            // ReadRegisters, so the shared map stays on whichever group was mapped last.
            return ExchangeService.ReadFromDevice(Calibration());
        }

        /// <summary>
        /// Returns the exchange's promise, so callers can tell a timeout from other failures.
        /// </summary>
        public Task<Promise> WriteRegistersOfCalibration(Dto dto)
        {
            // Builds the same four calibration registers again for the write; the shared map is
            // not touched.
            return ExchangeService.WriteToDevice(Calibration(), dto, true);
        }
    }
}
