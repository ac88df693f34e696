/*
 * Defines a disposable contract for finding devices through a connection setting, connecting to a
 * chosen device type, and disconnecting. Both search and connect can be cancelled. Connect takes a
 * callback that maps the device type to identity data, and its result comes wrapped in a
 * PromiseResult.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Services.Modbus
{
    public interface IConnectionFacade : IDisposable
    {
        Task<IEnumerable<FoundDeviceModel>> FindDevicesAsync(IConnectionSetting connectionSetting, CancellationToken cancellationToken);
        Task<PromiseResult<bool>> ConnectDeviceAsync(IConnectionSetting connectionSetting, CancellationToken cancellationToken, DeviceTypeModel deviceType, Func<DeviceTypeModel, IdentityModel> authentication);
        Task DisconnectDeviceAsync();
    }
}
