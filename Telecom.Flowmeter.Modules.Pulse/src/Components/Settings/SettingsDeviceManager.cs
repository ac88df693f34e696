/*
 * Maps the pulse module's settings registers onto one Dto shape and exchanges them with the device
 * through the base manager. The base class holds a single register map. Each Map method replaces
 * that map with one group, so an exchange uses whichever group was mapped last. The constructor
 * maps all three groups in turn as a probe and leaves the map empty afterwards.
 */
using System;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.Pulse.Components.Settings
{
    /// <summary>
    /// Reads and writes the pulse module's register groups: the status register, the UART (RS232)
    /// port and the slave (RS485) port with its polling and pulse output settings. Each call maps
    /// only its own group's registers before the exchange.
    /// </summary>
    internal sealed class SettingsDeviceManager : BaseDeviceManager<SettingsDeviceManager.Dto>
    {
        /// <summary>
        /// One shape for every group; only the properties of the group currently mapped are tied to
        /// registers.
        /// </summary>
        internal sealed class Dto
        {
            public ushort DeviceStatus { get; set; }
            /// <summary>
            /// BusAddress, BaudRate, Parity and StopBit serve both the RS232 and the RS485 group,
            /// so their meaning depends on which group was mapped.
            /// </summary>
            public ushort BusAddress { get; set; }
            /// <summary>
            /// uint because rates such as 115200 exceed ushort's maximum of 65535.
            /// </summary>
            public uint BaudRate { get; set; }
            public ushort Parity { get; set; }
            public ushort StopBit { get; set; }
            public ushort PollSlavePeriod { get; set; }
            public ushort RegisterSlaveAddress { get; set; }
            public ushort RegisterSlaveFormat { get; set; }
            public ushort PulseOutputMode { get; set; }
            public ushort TestFrequency { get; set; }
            public ushort MaximumOutputFrequency { get; set; }
            public uint ImpulseFactor { get; set; }
        }

        /// <summary>
        /// IsInitiated is set once every group's registers were found on the connected device; a
        /// failure is logged and leaves it false.
        /// </summary>
        public SettingsDeviceManager(IModbus modbusService, ILogger logger) : base(modbusService, logger)
        {
            try
            {
                MapStatus();
                MapUart();
                MapSlave();
                // Clearing after the probe leaves no group mapped until a public method maps one.
                ClearRegistersMap();

                IsInitiated = true;
            }
            catch (Exception ex)
            {
                // Also cleared on failure, so a partly built map does not remain behind.
                ClearRegistersMap();
                _logger.Error(ex);
            }
        }

        private void MapStatus()
        {
            // Each Map method clears first, so the previous group's registers are not carried into
            // this exchange.
            ClearRegistersMap();
            AddRegister(RegisterCodeEnum.DeviceStatus, model => model.DeviceStatus, true);
        }

        private void MapUart()
        {
            ClearRegistersMap();
            AddRegister(RegisterCodeEnum.BaseAddressRS232, model => model.BusAddress, true);
            AddRegister(RegisterCodeEnum.BaudRateRS232, model => model.BaudRate, true);
            AddRegister(RegisterCodeEnum.ParityRS232, model => model.Parity, true);
            AddRegister(RegisterCodeEnum.StopBitsRS232, model => model.StopBit, true);
        }

        private void MapSlave()
        {
            ClearRegistersMap();
            AddRegister(RegisterCodeEnum.BaseAddressRS485, model => model.BusAddress, true);
            AddRegister(RegisterCodeEnum.BaudRateRS485, model => model.BaudRate, true);
            AddRegister(RegisterCodeEnum.ParityRS485, model => model.Parity, true);
            AddRegister(RegisterCodeEnum.StopBitsRS485, model => model.StopBit, true);
            AddRegister(RegisterCodeEnum.PollSlavePeriod, model => model.PollSlavePeriod, true);
            AddRegister(RegisterCodeEnum.RegisterSlaveAddress, model => model.RegisterSlaveAddress, true);
            AddRegister(RegisterCodeEnum.RegisterSlaveFormat, model => model.RegisterSlaveFormat, true);
            AddRegister(RegisterCodeEnum.PulseOutputsMode, model => model.PulseOutputMode, true);
            AddRegister(RegisterCodeEnum.TestFrequency, model => model.TestFrequency, true);
            AddRegister(RegisterCodeEnum.MaximumOutputFrequency, model => model.MaximumOutputFrequency, true);
            AddRegister(RegisterCodeEnum.ImpulseFactor, model => model.ImpulseFactor, true);
        }

        /// <summary>
        /// Only DeviceStatus is mapped, so DeviceStatus is the only property of the returned Dto
        /// tied to a register.
        /// </summary>
        public Task<PromiseResult<Dto>> ReadDeviceStatus()
        {
            MapStatus();
            return ReadRegisters();
        }

        public Task<PromiseResult<Dto>> ReadRegistersOfUart()
        {
            MapUart();
            return ReadRegisters();
        }

        /// <summary>
        /// The UART write maps only BusAddress, BaudRate, Parity and StopBit of the given Dto; its
        /// other properties take no part.
        /// </summary>
        public Task<bool> WriteRegistersOfUart(Dto dto)
        {
            MapUart();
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
    }
}
