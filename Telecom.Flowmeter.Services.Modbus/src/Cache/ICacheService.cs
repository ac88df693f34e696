/*
 * Exposes cached history points for a date range, reports the cached span through StartDate and
 * EndDate, and raises CollectionChanged when entries change.
 */
using System;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Models;

namespace Telecom.Flowmeter.Services.Modbus.Cache
{
    public interface ICacheService : IDisposable
    {
        event EventHandler<NotifyCacheChangedAction<IHistoryPoint>> CollectionChanged;
        IHistoryPoint[] GetCacheData(DateTime startDate, DateTime endDate);
        DateTime StartDate { get;}
        DateTime EndDate { get;}
    }
}
