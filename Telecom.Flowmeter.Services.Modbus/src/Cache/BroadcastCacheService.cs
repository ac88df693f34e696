/*
 * Builds a history cache from a playback session rather than from live polling, by listening to
 * the broadcast's frame-changed and stop-session events. A forward move takes the frames between
 * the old and new index and turns each one into a point holding copies of its real-time register
 * bytes, then appends them. A backward move drops cached points whose frame id is later than the
 * new frame and pulls EndDate back. Stopping the session empties the list. Each change is reported
 * through CollectionChanged.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Settings;

namespace Telecom.Flowmeter.Services.Modbus.Cache
{
    class BroadcastCacheService : BaseCacheService<SessionHistoryPoint>
    {
        private IDiagnosticSessionBroadcast _broadcast;
        /// <summary>
        /// Instances come only from GetInstance. The two event subscriptions made here are removed
        /// again in Dispose.
        /// </summary>
        private BroadcastCacheService(IModbus modbusService,
                                       IDiagnosticSessionBroadcast broadcast,
                                       ISettingsService settingsService,
                                       ILogger logger) : base(modbusService, settingsService, logger)
        {
            this._broadcast = broadcast;
            this._broadcast.StopSessionEvent += this.Broadcast_StopSessionEvent;
            this._broadcast.FrameChangedEvent += Broadcast_FrameChangedEvent;
        }

        private void Broadcast_FrameChangedEvent(object sender, FrameChangedEventArg e)
        {
            // Any direction other than Forward is handled as a step back.
            if (e.Direction == Enums.DirectionEnum.Forward)
            {
                this.GotoForward(e);
                return;
            }
            this.GotoBack(e);
        }

        private void GotoBack(FrameChangedEventArg e)
        {
            // Only points whose frame id is strictly greater than the new frame's id are removed,
            // so the new frame's own point stays. For example, moving back to frame 40 removes
            // points 41 and later. The array is built before the loop so the list is not modified
            // while it is being enumerated.
            SessionHistoryPoint[] removedItems = this.MemoryCache.Where(a => a.FrameId > e.NewFrame.FrameId).ToArray();
            foreach (var item in removedItems)
            {
                this.MemoryCache.Remove(item);
            }
            // EndDate follows the new position, so a later HasIntersection test no longer covers
            // the removed points.
            this.EndDate = e.NewFrame.Created;
            this.OnCollectionChanged(new NotifyCacheChangedAction<IHistoryPoint>(Enums.NotifyCacheChangedEnum.Remove, removedItems));
        }
        private void GotoForward(FrameChangedEventArg e)
        {
            // The range is the frames after the old position up to and including the new one. For
            // example, OldIndex 4 and NewIndex 7 give index 5 and count 3, which selects frames 5,
            // 6 and 7. With no OldIndex and NewIndex 7, it gives index 0 and count 8, which
            // selects frames 0 through 7.
            int index = e.OldIndex.HasValue ? (e.OldIndex.Value + 1) : 0;
            int count = e.OldIndex.HasValue ? (e.NewIndex - e.OldIndex.Value) : (e.NewIndex + 1);
            IEnumerable<DiagnosticSessionPlayBackFrameModel> operationFrame = this.Frames.Skip(index).Take(count);
            // The argument is an IEnumerable, so this calls the range overload. GetHistoryPoint is
            // lazy, so the frames are only read when that overload enumerates them inside the
            // write lock.
            this.Add(GetHistoryPoint(operationFrame));
        }
        public static ICacheService GetInstance(IModbus modbusService,
                                                 IDiagnosticSessionBroadcast broadcast,
                                                 ISettingsService settingsService,
                                                 ILogger logger)
        {
            return new BroadcastCacheService(modbusService, broadcast, settingsService, logger);
        }
        /// <summary>
        /// The current points are copied before the list is cleared so the Clear event can report
        /// them. StartDate, EndDate and the start-date flag are left unchanged.
        /// </summary>
        protected void ClearHistory()
        {
            this.Locker?.EnterWriteLock();
            try
            {
                SessionHistoryPoint[] history = this.MemoryCache?.ToArray() ?? new SessionHistoryPoint[0];
                this.MemoryCache?.Clear();
                this.OnCollectionChanged(new NotifyCacheChangedAction<IHistoryPoint>(Enums.NotifyCacheChangedEnum.Clear, history));
            }
            finally
            {
                this.Locker?.ExitWriteLock();
            }
        }
        private void Broadcast_StopSessionEvent(object sender, System.EventArgs e)
        {
            this.ClearHistory();
        }
        /// <summary>
        /// The first list is sized to the session's frame count, which is the most points a session
        /// can add.
        /// </summary>
        protected override void Add(SessionHistoryPoint historyPoint)
        {
            this.Locker.EnterWriteLock();
            try
            {
                if (!this._IsStartDateInit)
                {
                    this.StartDate = historyPoint.Created;
                    this._IsStartDateInit = true;
                }
                if (this.MemoryCache == null)
                {
                    this.MemoryCache = new List<SessionHistoryPoint>(this.Frames.Count());
                }
                this.MemoryCache.Add(historyPoint);
                this.EndDate = historyPoint.Created;
                this.OnCollectionChanged(new NotifyCacheChangedAction<IHistoryPoint>(Enums.NotifyCacheChangedEnum.Add, new SessionHistoryPoint[] { historyPoint }));
            }
            finally
            {
                this.Locker.ExitWriteLock();
            }
        }
        /// <summary>
        /// A null sequence returns without taking the lock or raising an event. When StartDate is
        /// not yet set, First requires at least one item.
        /// </summary>
        void Add(IEnumerable<SessionHistoryPoint> items)
        {
            if (items == null)
            {
                return;
            }
            this.Locker.EnterWriteLock();
            try
            {
                if (!this._IsStartDateInit)
                {
                    this.StartDate = items.First().Created;
                    this._IsStartDateInit = true;
                }
                if (this.MemoryCache == null)
                {
                    this.MemoryCache = new List<SessionHistoryPoint>();
                }
                this.MemoryCache.AddRange(items);
                // EndDate comes from the last element of the whole list, so it assumes items are
                // appended in playback order.
                this.EndDate = this.MemoryCache.Last().Created;
                this.OnCollectionChanged(new NotifyCacheChangedAction<IHistoryPoint>(Enums.NotifyCacheChangedEnum.Add, items.ToArray()));
            }
            finally
            {
                this.Locker.ExitWriteLock();
            }
        }
        /// <summary>
        /// After RemoveRange the list must still hold at least one point, because Last throws on an
        /// empty list.
        /// </summary>
        private void Remove(int index, int count, SessionHistoryPoint[] removedItems)
        {
            this.Locker.EnterWriteLock();
            try
            {
                this.MemoryCache.RemoveRange(index, count);
                this.EndDate = this.MemoryCache.Last().Created;
                this.OnCollectionChanged(new NotifyCacheChangedAction<IHistoryPoint>(Enums.NotifyCacheChangedEnum.Remove, removedItems));
            }
            finally
            {
                this.Locker.ExitWriteLock();
            }
        }
        public override IHistoryPoint[] GetCacheData(DateTime startDate, DateTime endDate)
        {
            this.Locker.EnterReadLock();
            try
            {
                // MemoryCache is null until the first frame is added.
                if (this.MemoryCache == null)
                {
                    return new IHistoryPoint[0];
                }
                // The results are copied into an array while the read lock is held. Returning the
                // lazy iterator would let enumeration run after the lock is released.
                return this.GetDataBetween(startDate, endDate).ToArray();
            }
            finally
            {
                this.Locker.ExitReadLock();
            }
        }
        /// <summary>
        /// Scans the list linearly with inclusive bounds on Created, and keeps the list's insertion
        /// order.
        /// </summary>
        private IEnumerable<SessionHistoryPoint> GetDataBetween(DateTime startDate, DateTime endDate)
        {
            foreach (var item in this.MemoryCache)
            {
                if (item.Created >= startDate && item.Created <= endDate)
                {
                    yield return item;
                }
            }
        }
        /// <summary>
        /// For each frame, copies each real-time register's slice of the raw frame bytes into its
        /// own buffer, keyed by register address. For example, a register with Offset 4 and Length
        /// 2 gets bytes 4 and 5. Array.Copy throws if a slice runs past the end of the frame, and
        /// Dictionary.Add throws on a repeated address.
        /// </summary>
        private IEnumerable<SessionHistoryPoint> GetHistoryPoint(IEnumerable<DiagnosticSessionPlayBackFrameModel> frames)
        {
            Dictionary<ushort, Byte[]> dictionaryCache = new Dictionary<ushort, Byte[]>();
            foreach (var frame in frames)
            {
                // A new dictionary is created for every frame. Each history point
                // receives its own instance.
                dictionaryCache = new Dictionary<ushort, Byte[]>();

                foreach (var register in _broadcast.DiagnosticSession.RealTimeRegisters)
                {
                    Byte[] buffer = new Byte[register.Length];
                    Array.Copy(frame.Registers, register.Offset, buffer, 0, register.Length);
                    dictionaryCache.Add(register.Address, buffer);
                }
                yield return new SessionHistoryPoint(frame.FrameId, frame.Created, dictionaryCache);
            }
        }

        /// <summary>
        /// The base Dispose runs first and releases the lock and the list. The broadcast event
        /// handlers are detached afterwards so no further frame or stop events reach this instance.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this._broadcast.FrameChangedEvent -= Broadcast_FrameChangedEvent;
            this._broadcast.StopSessionEvent -= this.Broadcast_StopSessionEvent;
        }
        /// <summary>
        /// Returns null when no broadcast is set. Otherwise it reads the session's frames on each
        /// access, so every use sees the session's current array.
        /// </summary>
        private DiagnosticSessionPlayBackFrameModel[] Frames
        {
            get
            {
                return this._broadcast?.DiagnosticSession.Frames;
            }
        }
    }
}
