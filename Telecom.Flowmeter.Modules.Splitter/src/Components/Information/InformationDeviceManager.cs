/*
 * Models a device register set holding a single firmware checksum. The constructor registers that
 * register against the Dto property through the base manager, and marks the manager initiated only
 * if registration does not throw.
 */
using System;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.Splitter.Components.Information
{
    internal sealed class InformationDeviceManager : BaseDeviceManager<InformationDeviceManager.Dto>
    {
        internal sealed class Dto
        {
            public uint FirmwareCheckSum { get; set; }
        }

        public InformationDeviceManager(IModbus modbusService, ILogger logger) : base(modbusService, logger)
        {
            try
            {
                AddRegister(RegisterCodeEnum.FirmwareCheckSum, model => model.FirmwareCheckSum, false);

                IsInitiated = true;
            }
            catch (Exception ex)
            {
                // On failure the register map is emptied so no partly built map remains, and this
                // constructor leaves IsInitiated unset.
                ClearRegistersMap();
                _logger.Error(ex);
            }
        }
    }
}
