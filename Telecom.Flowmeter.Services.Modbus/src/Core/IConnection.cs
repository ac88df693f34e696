/*
 * Internal connection contract that pairs a device manager with connection settings, connects
 * against a playback session, and can reconnect, optionally forced.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Managers;
using Telecom.Flowmeter.Services.Modbus.Models;

namespace Telecom.Flowmeter.Services.Modbus.Core
{
    internal interface IConnection : IConnectionFacade, IDisposable
    {
        bool ConnectDevice(DiagnosticSessionPlayBackModel session, IDiagnosticSessionBroadcast broadcasting);
        IManagerDevice ManagerDevice { get; }
        IConnectionSetting ConnectionSetting { get; }
        bool Reconnect(bool force = false);
    }
}
