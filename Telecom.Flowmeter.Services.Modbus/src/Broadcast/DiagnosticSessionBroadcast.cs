/*
 * Plays back a recorded diagnostic session frame by frame. OpenSession loads the frames, builds a
 * TimeLine from the first and last frame times and shows frame 0. PlaySession starts a background
 * loop that advances one frame per interval until the last frame, a pause or a stop. Every move of
 * the current frame during playback, Stop and Goto goes through the FrameIndex setter, which
 * raises the frame and tick events and updates TimeLine. GetValue reads register bytes out of
 * whichever frame is current.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.EventArgs;
using Telecom.Flowmeter.Services.Modbus.Properties;

namespace Telecom.Flowmeter.Services.Modbus.Broadcast
{
    internal class DiagnosticSessionBroadcast : IDiagnosticSessionBroadcast
    {
        /// <summary>
        /// Base delay between frames in milliseconds; the wait is this divided by SpeedPlayBack, so
        /// speed 4 gives 250 ms per frame.
        /// </summary>
        private const int INTERVAL_PLAYBACK = 1000;
        private Task _taskPlayback;
        private CancellationTokenSource _playbackCancellationToken;
        private int _FrameIndex;
        private DiagnosticSessionPlayBackFrameModel _Frame;
        public int SpeedPlayBack { get; private set; } = 1;

        public DiagnosticSessionBroadcast(ISqliteAccessService sqliteAccessService, NLog.ILogger logger)
        {
            SqliteAccessService = sqliteAccessService;
            Logger = logger;
        }

        public void OpenSession(DiagnosticSessionPlayBackModel session)
        {
            if (session is null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            if (session.Frames is null)
            {
                throw new NullReferenceException(Resources.NoSessionData);
            }
            // Cancels any playback of a previous session before the new session replaces the
            // frames that loop reads.
            _playbackCancellationToken?.Cancel();
            DiagnosticSession = session;
            try
            {                
                // An empty frame array makes First throw here; the catch logs it and leaves IsOpen
                // false, though DiagnosticSession already holds the new session.
                TimeLine = new TimeStamp(Frames.First().Created, Frames.Last().Created);
                
                // Sets the backing fields directly so no frame events fire before
                // OpeningSessionEvent; the single FrameChangedEvent below carries no previous
                // frame.
                _FrameIndex = 0;
                _Frame = Frames[0];

                SpeedPlayBack = 1;

                OpeningSessionEvent?.Invoke(this, DiagnosticSession);

                IsOpen = true;
                IsPlay = false;

                FrameChangedEvent?.Invoke(this, new FrameChangedEventArg(_FrameIndex, Frame));

                OpenedSessionEvent?.Invoke(this, DiagnosticSession);
            }
            catch (Exception ex)
            {
                IsOpen = false;
                Logger.Error(ex);
            }
        }

        public void PlaySession()
        {
            if (!IsOpen || IsPlay)
            {
                return;
            }
            // At the last frame, rewinds to frame 0 first, so playing again restarts instead of
            // pausing at once; the rewind raises the frame events.
            if (Frames.Length - 1 == FrameIndex)
            {
                FrameIndex = 0;
            }
            PlaybackExecuting();
            IsPlay = true;
            PlaySessionEvent?.Invoke(this, System.EventArgs.Empty);
        }
        private void PlaybackExecuting()
        {
            // Each play starts a new token and task; the continuation disposes both once the loop
            // ends or is cancelled, and clears the fields only while they still hold them.
            var cts = _playbackCancellationToken = new CancellationTokenSource();
            var task = _taskPlayback = TaskPlayBack(cts.Token);
            task.ContinueWith(t =>
            {
                Interlocked.CompareExchange(ref _playbackCancellationToken, null, cts);
                Interlocked.CompareExchange(ref _taskPlayback, null, task);
                cts.Dispose();
                task.Dispose();
            });
        }
        private async Task TaskPlayBack(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                // At the last frame, PauseSession cancels this loop's own token and raises
                // PauseSessionEvent, then the task ends.
                if (FrameIndex >= Frames.Length - 1)
                {
                    PauseSession();
                    return;
                }
                // Advances first and waits after, so the first step happens as soon as play
                // starts. SpeedPlayBack is read on every pass, so a speed change applies to the
                // next wait. A cancel during the wait ends the task with a TaskCanceledException,
                // and the continuation still runs.
                FrameIndex++;
                await Task.Delay(INTERVAL_PLAYBACK / SpeedPlayBack, token);
            }
        }
        public void StopSession()
        {
            if (!(_playbackCancellationToken is null))
            {
                if (_playbackCancellationToken.Token.CanBeCanceled)
                {
                    _playbackCancellationToken.Cancel();
                }
            }
            IsPlay = false;
            StopSessionEvent?.Invoke(this, System.EventArgs.Empty);
            // Rewinds to frame 0 after the stop event, raising the frame and tick events; this
            // indexes Frames, so a session must be open.
            FrameIndex = 0;
        }
        public void CloseSession()
        {
            IsPlay = IsOpen = false;
            // With no playback running, the session is cleared at once. Otherwise clearing waits
            // until the playback task finishes, so its last step still has frames, and the cancel
            // below ends that task.
            if (_playbackCancellationToken is null || _playbackCancellationToken.IsCancellationRequested)
            {
                DiagnosticSession = null;
                TimeLine = null;
                Frame = null;
            }
            else
            {
                if (!(_taskPlayback is null))
                {
                    _taskPlayback.ContinueWith(t =>
                    {
                        DiagnosticSession = null;
                        TimeLine = null;
                        Frame = null;
                    });
                }
                _playbackCancellationToken.Cancel();
            }            
            ClosedSessionEvent?.Invoke(this, System.EventArgs.Empty);
        }

        public void PauseSession()
        {
            if (!(_playbackCancellationToken is null))
            {
                if (_playbackCancellationToken.Token.CanBeCanceled)
                {
                    _playbackCancellationToken.Cancel();
                }
            }
            IsPlay = false;
            PauseSessionEvent?.Invoke(this, System.EventArgs.Empty);
        }

        public void Dispose()
        {
            IsPlay = IsOpen = false;
            DiagnosticSession = null;
            TimeLine = null;
            Frame = null;
        }

        #region Event
        public event EventHandler ClosedSessionEvent;
        public event EventHandler<DiagnosticSessionPlayBackModel> OpeningSessionEvent;
        public event EventHandler PauseSessionEvent;
        public event EventHandler PlaySessionEvent;
        public event EventHandler<DateTime> TickTimeEvent;
        public event EventHandler<DiagnosticSessionPlayBackModel> OpenedSessionEvent;
        public event EventHandler StopSessionEvent;
        public event EventHandler<FrameChangedEventArg> FrameChangedEvent;
        #endregion
        #region Filds

        /// <summary>
        /// The order inside the setter is: store the new index, load its frame, raise
        /// FrameChangedEvent with both the new and the previous index and frame, update TimeLine,
        /// then raise TickTimeEvent with the frame time. An index outside Frames throws. A null
        /// entry still replaces the frame but raises nothing and leaves TimeLine unchanged.
        /// </summary>
        private int FrameIndex
        {
            get=>_FrameIndex;
            set
            {
                var prevFrame = _Frame;
                var _prevFrameIndex = _FrameIndex;
                _FrameIndex = value;                
                Frame = Frames[FrameIndex];
                if (Frame is null)
                {
                    return;
                }
                FrameChangedEvent?.Invoke(this, new FrameChangedEventArg(_FrameIndex, Frame, _prevFrameIndex, prevFrame));
                TimeLine.SetCurrent(Frame.Created);
                TickTimeEvent?.Invoke(this, Frame.Created);
            }
        }

        private DiagnosticSessionPlayBackFrameModel Frame
        {
            get=>_Frame;
            set
            {
                _Frame= value;
            }
        }
        /// <summary>
        /// Drops the sub-second part of the target before searching. For 12:00:05.750 the remainder
        /// is 7,500,000 ticks, leaving 12:00:05.000, so a frame stamped 12:00:05.200 counts as at
        /// or after it.
        /// </summary>
        public void Goto(Enums.DirectionEnum direction, DateTime setDateTime)
        {            
            var setDateTimeTick = setDateTime.Ticks;            
            var tickLastMilliseconds = setDateTimeTick % TimeSpan.TicksPerSecond;
            setDateTimeTick = setDateTimeTick - tickLastMilliseconds;
            if (direction == Enums.DirectionEnum.Forward)
            {
                GotoForward(setDateTimeTick);
            }
            else
            {
                GotoBack(setDateTimeTick);
            }            
        }
        /// <summary>
        /// Looks only after the current frame and moves to the first one stamped at or after the
        /// target; if there is none, the position and events stay untouched.
        /// </summary>
        private void GotoForward(long setDateTimeTick)
        {
            for (int i = FrameIndex + 1; i < Frames.Length; i++)
            {
                if (Frames[i].Created.Ticks >= setDateTimeTick)
                {
                    FrameIndex = i;
                    return;
                }
            }
        }

        private void GotoBack(long setDateTimeTick)
        {
            var index = 0;
            for (int i = FrameIndex; i >= 0; i--)
            {
                if (Frames[i].Created.Ticks < setDateTimeTick)
                {
                    // Moves to the frame after the last one before the target, that is the first
                    // frame at or after it, as GotoForward does; if none is found it goes to index
                    // 0. It never moves past the current frame.
                    index = Math.Min(i + 1, FrameIndex);
                    break;
                }             
            }
            FrameIndex = index;
        }
        private IEnumerable<DiagnosticSessionPlayBackFrameModel> GetFrames(int skip, int count)
        {
            return Frames.Skip(skip).Take(count);
        }
        /// <summary>
        /// Accepts only 1, 2 or 4 and returns false otherwise, leaving the speed unchanged.
        /// </summary>
        public bool SetSpeedPlayBack(int speed)
        {
            if (!(speed == 1 ||  speed == 2 || speed == 4))
            {
                return false;
            }
            SpeedPlayBack = speed;
            return true;
        }

        /// <summary>
        /// Finds the register layout by address in the session dictionary, which throws for an
        /// unknown address. It then copies Length bytes of the current frame's Registers from
        /// Offset, so offset 10 with length 4 returns bytes 10 to 13.
        /// </summary>
        public byte[] GetValue(ushort address)
        {
            var reg = DiagnosticSession.DictionaryRegisters[address];
            var bytes = new byte[reg.Length];
            System.Array.Copy(Frame.Registers, reg.Offset, bytes, 0, bytes.Length);
            return bytes;
        }

        private DiagnosticSessionPlayBackFrameModel[] Frames => DiagnosticSession?.Frames;
        public DiagnosticSessionPlayBackModel DiagnosticSession { get; private set; }
        public bool IsOpen { get; private set; }
        public bool IsPlay { get; private set; }
        public TimeStamp TimeLine { get; private set; }

        #endregion
        private ISqliteAccessService SqliteAccessService { get; set; }
        private NLog.ILogger Logger { get; set; }

        public DiagnosticSessionPlayBackFrameModel CurrentFrame => Frame;
    }
}
