/*
 * Records live polling results: each RegistersRequest from the Modbus service becomes a history
 * point holding the real-time registers. That point is appended to the in-memory list under the
 * write lock. When the list reaches 3600 points, it is written to a file in a temp directory
 * created the first time it is needed and kept as a LongStorageCache block. The list is then
 * dropped, so the next point starts a new block. GetCacheData merges matching points from every
 * overlapping file block with those still in memory. Dispose detaches the handler, deletes the
 * temp directory with its files, and then runs the base Dispose.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Settings;

namespace Telecom.Flowmeter.Services.Modbus.Cache
{
    class CacheService : BaseCacheService<HistoryPointModel>, ICacheService
    {
        private DirectoryInfo _sessionDirectory;
        /// <summary>
        /// The number of points held in memory before a block is written to disk.
        /// </summary>
        const int MEMORY_CACHE_COUNT = 3600;
        private CacheService(IModbus modbusService,
                             ISettingsService settingsService,
                             ILogger logger) : base(modbusService, settingsService, logger)
        {
            this.LongStorageCache = new List<LongStorageCache>();
            base.ModbusService.RegistersRequest += this.ModbusService_RegistersRequest;
        }

        public static ICacheService GetInstance(IModbus modbusService,
                                                 ISettingsService settingsService,
                                                 ILogger logger)
        {
            return new CacheService(modbusService, settingsService, logger);
        }
        public override void Dispose()
        {
            try
            {
                // The base Dispose sets _isDisposing, so a repeated call returns here and skips
                // all cleanup, including the base Dispose.
                if (base._isDisposing)
                {
                    return;
                }
                // Holding the write lock keeps Add and GetCacheData from running while the handler
                // is removed and the block files are deleted.
                base.Locker.EnterWriteLock();
                base.ModbusService.RegistersRequest -= this.ModbusService_RegistersRequest;
                if (this._sessionDirectory != null && this._sessionDirectory.Exists)
                {
                    this._sessionDirectory.Delete(true);
                }
            }
            catch (Exception ex)
            {
                this.Logger.Error(ex);
            }
            finally
            {
                // The lock is only released if it was actually entered, because EnterWriteLock
                // itself can throw, for example after a disposed lock.
                if (base.Locker != null && base.Locker.IsWriteLockHeld)
                {
                    base.Locker.ExitWriteLock();
                }
            }
            // This runs after the lock is released, because the base Dispose disposes the lock,
            // and disposing a ReaderWriterLockSlim that is still held throws.
            base.Dispose();
        }

        private void ModbusService_RegistersRequest(RegistersRequestModel e)
        {
            Dictionary<ushort, Byte[]> dictionaryCache = new Dictionary<ushort, Byte[]>();
            // Only registers flagged as real-time are kept. A repeated address in one request
            // makes Dictionary.Add throw.
            foreach (var item in e.Registers.Where(a => a.IsRealTime))
            {
                dictionaryCache.Add(item.Address, item.Value);
            }
            this.Add(new HistoryPointModel(dictionaryCache));
        }
        private IEnumerable<HistoryPointModel> GetDataBetween(DateTime startDate, DateTime endDate)
        {
            foreach (var item in this.MemoryCache)
            {
                if (item.Created >= startDate && item.Created <= endDate)
                {
                    yield return item;
                }
            }
        }
        protected override void Add(HistoryPointModel historyPoint)
        {
            this.Locker.EnterWriteLock();
            try
            {
                if (!this._IsStartDateInit)
                {
                    this.StartDate = historyPoint.Created;
                    this._IsStartDateInit = true;
                }
                // A null list marks the start of a new block, so StorageStartDate is reset here.
                // StorageEndDate then follows every point added to the block.
                if (this.MemoryCache == null)
                {
                    this.MemoryCache = new List<HistoryPointModel>();
                    this.StorageStartDate = historyPoint.Created;
                    this.StorageEndDate = historyPoint.Created;
                }
                else
                {
                    this.StorageEndDate = historyPoint.Created;
                }
                this.MemoryCache.Add(historyPoint);
                this.EndDate = historyPoint.Created;
                this.OnCollectionChanged(new NotifyCacheChangedAction<IHistoryPoint>(Enums.NotifyCacheChangedEnum.Add, new HistoryPointModel[] { historyPoint }));
                // The event is raised before the spill check. For example, the 3600th point is
                // announced first, then the whole block including that point is written to a file.
                if (this.MemoryCache.Count >= MEMORY_CACHE_COUNT)
                {
                    if (this._sessionDirectory == null)
                    {
                        this._sessionDirectory = SettingsService.CreateTempDirectory();
                    }
                    this.LongStorageCache.Add(new LongStorageCache(this.MemoryCache.ToArray(), this._sessionDirectory.FullName));
                    this.MemoryCache.Clear();
                    // Setting the list to null, not just clearing it, is what makes the next Add
                    // start a new block with fresh storage dates.
                    this.MemoryCache = null;
                }
            }
            finally
            {
                this.Locker.ExitWriteLock();
            }
        }
        public override IHistoryPoint[] GetCacheData(DateTime startDate, DateTime endDate)
        {
            try
            {
                // The read lock is entered inside the try block so the finally block can tell
                // whether it is held. On any exception the error is logged and null is returned,
                // so callers must handle a null result.
                this.Locker.EnterReadLock();
                List<HistoryPointModel> history = new List<HistoryPointModel>();
                // Every overlapping block reloads its file from disk while the read lock is held.
                // Results come in block creation order, followed by the points still in memory.
                foreach (var file in this.LongStorageCache)
                {
                    if (file.HasIntersection(startDate, endDate))
                    {
                        history.AddRange(file.GetDataBetween(startDate, endDate));
                    }
                }

                // This check uses the session-wide StartDate and EndDate rather than the memory
                // block bounds. MemoryCache is null right after a spill, so it is skipped then.
                if (this.MemoryCache != null && this.HasIntersection(startDate, endDate))
                {
                    history.AddRange(this.GetDataBetween(startDate, endDate));
                }
                return history.ToArray();
            }
            catch (Exception ex)
            {
                this.Logger.Error(ex);
                return null;
            }
            finally
            {
                if (this.Locker.IsReadLockHeld)
                {
                    this.Locker.ExitReadLock();
                }
            }
        }

        protected List<LongStorageCache> LongStorageCache { get; set; }
        protected DateTime StorageStartDate { get; set; }
        protected DateTime StorageEndDate { get; set; }
    }
}
