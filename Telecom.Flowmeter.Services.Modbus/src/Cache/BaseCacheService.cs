/*
 * Provides the shared base for the history caches: an in-memory list of points guarded by a
 * reader-writer lock, the date range it covers, and a change event. Subclasses implement Add and
 * GetCacheData, set StartDate and EndDate as points arrive, and raise CollectionChanged through
 * OnCollectionChanged after each change. HasIntersection tests a requested range against StartDate
 * and EndDate. Dispose releases the lock and the list, then sets the disposing flag in a finally
 * block, so the flag is set even if clearing throws.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Threading;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Settings;

namespace Telecom.Flowmeter.Services.Modbus.Cache
{
    abstract class BaseCacheService<T> : ICacheService where T : IHistoryPoint
    {
        protected Boolean _isDisposing;
        /// <summary>
        /// Set by subclasses on the first Add, so StartDate is taken from the first point only and
        /// is not moved by later points.
        /// </summary>
        protected bool _IsStartDateInit;
        protected abstract void Add(T historyPoint);
        public abstract IHistoryPoint[] GetCacheData(DateTime startDate, DateTime endDate);
        public event EventHandler<NotifyCacheChangedAction<IHistoryPoint>> CollectionChanged;
        public BaseCacheService(IModbus modbusService, ISettingsService settingsService, ILogger logger)
        {
            this.Logger = logger;
            this.SettingsService = settingsService;
            this.ModbusService = modbusService;
            // With NoRecursion, a thread that already holds the write lock throws
            // LockRecursionException if it tries to enter the lock again. This includes
            // CollectionChanged handlers that call back into GetCacheData while an Add is raising
            // the event.
            this.Locker = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        }

        protected List<T> MemoryCache { get; set; }
        protected ILogger Logger { get; private set; }
        protected ISettingsService SettingsService { get; private set; }
        protected IModbus ModbusService { get; private set; }
        protected ReaderWriterLockSlim Locker { get; private set; }
        public DateTime EndDate { get; protected set; }
        public DateTime StartDate { get; protected set; }

        private void Disposing(Boolean disposing)
        {
            this._isDisposing = disposing;
        }
        public virtual void Dispose()
        {
            try
            {
                // Locker is set to null after it is disposed, which is why several subclass paths
                // call it through the null-conditional operator.
                this.Locker?.Dispose();
                this.Locker = null;
                this.MemoryCache?.Clear();
                this.MemoryCache = null;
            }
            finally
            {
                this.Disposing(true);
            }
        }
        /// <summary>
        /// Both bounds are inclusive. For example, a cache covering 10:00–10:05 overlaps a query
        /// for 10:05–10:10.
        /// </summary>
        public Boolean HasIntersection(DateTime startDate, DateTime endDate)
        {
            return this.StartDate <= endDate && this.EndDate >= startDate;
        }
        protected void OnCollectionChanged(NotifyCacheChangedAction<IHistoryPoint> changedItem = null)
        {
            this.CollectionChanged?.Invoke(this, changedItem);
        }
    }
}
