using System;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Serialize;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Managers
{
    /// <summary>
    /// Wraps the base session handling so the view model reads or writes the whole solver register
    /// set in one call.
    /// </summary>
    internal sealed class GasUltraSonicManager : BaseSessionManager
    {
        public GasUltraSonicManager(IModbus modbusService, INotificationService notificationService, ILogger logger, EventHandler<DeviceExchangeResult> operationStatusChanged)
            : base(modbusService, notificationService, logger, operationStatusChanged)
        { }

        /// <summary>
        /// A write counts as done only when the session itself succeeded and the device answered
        /// with the write-OK code. A successful session with any other code still returns false.
        /// </summary>
        public async Task<bool> WriteRegisters(SolverSettingsDto sessionData)
        {
            var writeSessionResult = await SessionWriteAsync(async () =>
            {
                return await WriteRegisterInterface(sessionData);
            });
            // Both conditions are needed. IsSuccess alone does not prove the device accepted the
            // values.
            return writeSessionResult.IsSuccess && writeSessionResult.OperationResult == Const.OPERATIONS_WRITE_OK;
        }

        /// <summary>
        /// Reading fills the given DTO in place. The caller should use the DTO only when this
        /// returns true, because a failed read can leave it partly filled.
        /// </summary>
        public async Task<bool> ReadRegisters(SolverSettingsDto sessionData)
        {
            var readDataResult = await SessionReadAsync(async () =>
            {
                return await ReadRegisterInterface(sessionData);
            });
            return readDataResult.IsSuccess && readDataResult.OperationResult == Const.OPERATIONS_READ_OK;
        }
    }
}
