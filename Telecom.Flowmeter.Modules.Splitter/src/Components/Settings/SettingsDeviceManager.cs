/*
 * Describes the splitter's port settings as a flat set of values and links each one to its device
 * register. The constructor adds every link to the base class's register map. IsInitiated is then
 * marked, so a manager with a failed map stays uninitiated and holds no registers. Reading and
 * writing go through the base class, using this map.
 */
using System;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.Splitter.Components.Settings
{
    /// <summary>
    /// Reads and writes the splitter's port settings: the bus address, the two master ports and
    /// the slave port.
    /// </summary>
    internal sealed class SettingsDeviceManager : BaseDeviceManager<SettingsDeviceManager.Dto>
    {
        /// <summary>
        /// Plain value holder for one read or write. Baud rates are uint because they can exceed
        /// the ushort range, for example 115200. The slave port has no timeout value.
        /// </summary>
        internal sealed class Dto
        {
            public ushort BusAddress { get; set; }
            public uint Master1BaudRate { get; set; }
            public ushort Master1Parity { get; set; }
            public ushort Master1StopBit { get; set; }
            public ushort Master1WaitSymbols { get; set; }
            public ushort Master1TimeOut { get; set; }
            public uint Master2BaudRate { get; set; }
            public ushort Master2Parity { get; set; }
            public ushort Master2StopBit { get; set; }
            public ushort Master2WaitSymbols { get; set; }
            public ushort Master2TimeOut { get; set; }
            public uint SlaveBaudRate { get; set; }
            public ushort SlaveParity { get; set; }
            public ushort SlaveStopBit { get; set; }
            public ushort SlaveWaitSymbols { get; set; }
        }

        /// <summary>
        /// IsInitiated is set only after every register is added; on failure the partial map is
        /// cleared and the error logged.
        /// </summary>
        public SettingsDeviceManager(IModbus modbusService, ILogger logger) : base(modbusService, logger)
        {
            try
            {
                // Each call pairs a register code with the Dto property it fills or reads. All
                // fifteen calls pass true as the third argument.
                AddRegister(RegisterCodeEnum.BaseAddress, model => model.BusAddress, true);
                AddRegister(RegisterCodeEnum.BaudRateMaster1, model => model.Master1BaudRate, true);
                AddRegister(RegisterCodeEnum.ParityMaster1, model => model.Master1Parity, true);
                AddRegister(RegisterCodeEnum.StopBitsMaster1, model => model.Master1StopBit, true);
                AddRegister(RegisterCodeEnum.WaitSymbolsMaster1, model => model.Master1WaitSymbols, true);
                AddRegister(RegisterCodeEnum.TimeOutMaster1, model => model.Master1TimeOut, true);
                AddRegister(RegisterCodeEnum.BaudRateMaster2, model => model.Master2BaudRate, true);
                AddRegister(RegisterCodeEnum.ParityMaster2, model => model.Master2Parity, true);
                AddRegister(RegisterCodeEnum.StopBitsMaster2, model => model.Master2StopBit, true);
                AddRegister(RegisterCodeEnum.WaitSymbolsMaster2, model => model.Master2WaitSymbols, true);
                AddRegister(RegisterCodeEnum.TimeOutMaster2, model => model.Master2TimeOut, true);
                AddRegister(RegisterCodeEnum.BaudRateSlave, model => model.SlaveBaudRate, true);
                AddRegister(RegisterCodeEnum.ParitySlave, model => model.SlaveParity, true);
                AddRegister(RegisterCodeEnum.StopBitsSlave, model => model.SlaveStopBit, true);
                AddRegister(RegisterCodeEnum.WaitSymbolsSlave, model => model.SlaveWaitSymbols, true);

                IsInitiated = true;
            }
            catch (Exception ex)
            {
                // Runs when any AddRegister throws. If the fifth call fails, for example, the four
                // registers already added are removed, so no half-built map is left.
                ClearRegistersMap();
                _logger.Error(ex);
            }
        }
    }
}
