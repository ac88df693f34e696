/*
 * Declares the GasUltraSonicManager constructor, which passes the Modbus service, notifier, logger
 * and status callback to its base. The view model creates one manager per activation and disposes
 * it on deactivation.
 */
using System;
using NLog;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Serialize;
using Telecom.Flowmeter.Modules.DeviceSettings.Enums;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Managers
{
    internal sealed partial class GasUltraSonicManager
    {
        public GasUltraSonicManager(IModbus modbusService, INotificationService notificationService, ILogger logger, EventHandler<DeviceExchangeResult> operationStatusChanged)
            : base(modbusService, notificationService, logger, operationStatusChanged)
        { }
    }
}
