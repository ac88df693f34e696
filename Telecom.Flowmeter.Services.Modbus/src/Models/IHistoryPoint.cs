/*
 * A snapshot of register bytes keyed by ushort address, with its creation time.
 */
using System;
using System.Collections.Generic;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    public interface IHistoryPoint
    {
        Dictionary<ushort, byte[]> RegistersCache { get; }
        DateTime Created { get; }
    }
}
