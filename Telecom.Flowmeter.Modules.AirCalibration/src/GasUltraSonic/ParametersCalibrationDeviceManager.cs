/*
 * Binds the calibration-method register to a one-field Dto and reads the device operating mode
 * over Modbus. The constructor does the registration and sets IsInitiated only if it completes.
 * GetDeviceWorkMode calls the Modbus service directly rather than going through the register map.
 */
using NLog;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers.Managers;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Modules.AirCalibration.GasUltraSonic
{
    internal sealed class ParametersCalibrationDeviceManager : BaseDeviceManager<ParametersCalibrationDeviceManager.Dto>
    {
        #region Constructors
        public ParametersCalibrationDeviceManager(IModbus modbusService, ILogger logger) : base(modbusService, logger)
        {
            try
            {
                AddRegister<ushort>(RegisterCodeEnum.Calibration_Method, model => model.CalibrationMethod);

                IsInitiated = true;
            }
            catch (Exception ex)
            {
                // On a registration failure the map is emptied and the error logged. IsInitiated
                // is not set, and the exception does not leave the constructor.
                ClearRegistersMap();
                _logger.Error(ex);
            }
        }
        #endregion

        #region Public Methods
        public async Task<OperationModeEnum> GetDeviceWorkMode()
        {
            // The SystemMode register is read as coils. If the read reports failure, Operating is
            // returned instead of an error.
            var mode = await _modbusService.ReadCoilsAsync<OperationModeEnum>(_modbusService.GetRegisterByCode(RegisterCodeEnum.SystemMode));
            return mode.IsSuccess ? mode.Result : OperationModeEnum.Operating;            
        }

        #endregion

        #region Private Nested Types
        internal sealed class Dto
        {
            public ushort CalibrationMethod { get; set; }
        }
        #endregion
    }
}
