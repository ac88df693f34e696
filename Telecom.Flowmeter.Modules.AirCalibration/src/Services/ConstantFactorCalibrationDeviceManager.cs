/*
 * Registers one mapping, from the Calibration_AdjustFactor register code to the float AdjustFactor
 * of a nested Dto, with the base device manager built over that Dto.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.AirCalibration.Services
{
    internal sealed class ConstantFactorCalibrationDeviceManager
        : BaseDeviceManager<ConstantFactorCalibrationDeviceManager.Dto>
    {
        public ConstantFactorCalibrationDeviceManager(IModbus modbusService, NLog.ILogger logger) : base(modbusService, logger)
        {
            try
            {
                AddRegister(RegisterCodeEnum.Calibration_AdjustFactor, model => model.AdjustFactor);

                IsInitiated = true;

            }
            catch (Exception e)
            {
                // If registration throws, the map is emptied and the error logged rather than
                // rethrown, so construction still succeeds but IsInitiated is never set here.
                ClearRegistersMap();
                _logger.Error(e);
            }
        }

        internal sealed class Dto
        {
            public float AdjustFactor { get; set; }
        }
    }
}
