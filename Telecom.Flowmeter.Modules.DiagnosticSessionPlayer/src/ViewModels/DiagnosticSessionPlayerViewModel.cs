/*
 * Binds a playback panel to the Modbus service's diagnostic session broadcast. It keeps no
 * playback state of its own: every property reads the broadcast object live, and every command
 * forwards straight to it. The constructor subscribes to the broadcast's events, and each handler
 * only raises property-change notifications so the view re-reads the values. Opening, closing,
 * playing, pausing and stopping a session refresh every property, while a frame change refreshes
 * only the current date and position. Dispose must be called to remove the six subscriptions.
 */
using System;
using System.Collections.Generic;
using Prism.Commands;
using Prism.Mvvm;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Enums;
using Telecom.Flowmeter.Services.Modbus.EventArgs;

namespace Telecom.Flowmeter.Modules.DiagnosticSessionPlayer.ViewModels
{
    /// <summary>
    /// Controls the playback of the open diagnostic session (IModbus.Broadcasting): play, pause,
    /// stop, close, speed and the position on the session's time line.
    /// </summary>
    public class DiagnosticSessionPlayerViewModel : BindableBase, IDisposable
    {
        /// <summary>
        /// Taken once from the Modbus service in the constructor; every property and command goes
        /// through this one object.
        /// </summary>
        private readonly IDiagnosticSessionBroadcast _broadcasting;

        public DiagnosticSessionPlayerViewModel(IModbus modbusService)
        {
            _broadcasting = modbusService.Broadcasting;
            _broadcasting.OpenedSessionEvent += Broadcasting_Changed;
            _broadcasting.ClosedSessionEvent += Broadcasting_Changed;
            _broadcasting.PlaySessionEvent += Broadcasting_Changed;
            _broadcasting.PauseSessionEvent += Broadcasting_Changed;
            _broadcasting.StopSessionEvent += Broadcasting_Changed;
            _broadcasting.FrameChangedEvent += Broadcasting_FrameChanged;

            // The commands have no can-execute condition, so they stay enabled whether or not a
            // session is open; what a call does then is up to the broadcast object.
            PlayCommand = new DelegateCommand(() => _broadcasting.PlaySession());
            PauseCommand = new DelegateCommand(() => _broadcasting.PauseSession());
            StopCommand = new DelegateCommand(() => _broadcasting.StopSession());
            CloseCommand = new DelegateCommand(() => _broadcasting.CloseSession());
        }

        public bool IsOpen => _broadcasting.IsOpen;

        public bool IsPlay => _broadcasting.IsPlay;

        public string Description => _broadcasting.DiagnosticSession?.Description;

        public IReadOnlyList<int> Speeds { get; } = new[] { 1, 2, 4 };

        public int SpeedPlayBack
        {
            get => _broadcasting.SpeedPlayBack;
            set
            {
                // The getter reads the speed back from the broadcast, so this notification makes
                // the view show whatever value the broadcast now holds.
                _broadcasting.SetSpeedPlayBack(value);
                RaisePropertyChanged();
            }
        }

        public DateTime? StartDate => _broadcasting.TimeLine?.StartDate;

        public DateTime? EndDate => _broadcasting.TimeLine?.EndDate;

        public DateTime? CurrentDate => _broadcasting.TimeLine?.Current;

        /// <summary>Length of the session in seconds.</summary>
        public double Duration => _broadcasting.TimeLine == null
            ? 0
            : (_broadcasting.TimeLine.EndDate - _broadcasting.TimeLine.StartDate).TotalSeconds;

        /// <summary>Seconds from the session's start; setting it moves playback to that time.</summary>
        public double Position
        {
            // Measured from the same start as Duration, so Position runs from 0 to Duration. For
            // example, a start of 10:00:00 and a current time of 10:01:30 give 90.
            get => _broadcasting.TimeLine == null
                ? 0
                : (_broadcasting.TimeLine.Current - _broadcasting.TimeLine.StartDate).TotalSeconds;
            set
            {
                var timeLine = _broadcasting.TimeLine;
                // Without a time line a new value is ignored, and the getter keeps returning 0.
                if (timeLine == null)
                    return;
                // Example: with a start of 10:00:00, a current time of 10:00:30 and a value of 20,
                // the target 10:00:20 is earlier than the current time, so Back is chosen. A
                // target equal to the current time counts as Forward.
                var target = timeLine.StartDate.AddSeconds(value);
                _broadcasting.Goto(target >= timeLine.Current ? DirectionEnum.Forward : DirectionEnum.Back, target);
            }
        }

        public DelegateCommand PlayCommand { get; }

        public DelegateCommand PauseCommand { get; }

        public DelegateCommand StopCommand { get; }

        public DelegateCommand CloseCommand { get; }

        /// <summary>
        /// A session change can alter every value at once, so every bindable property is raised.
        /// The object argument lets this one handler be attached to all five session events.
        /// </summary>
        private void Broadcasting_Changed(object sender, object e)
        {
            RaisePropertyChanged(nameof(IsOpen));
            RaisePropertyChanged(nameof(IsPlay));
            RaisePropertyChanged(nameof(Description));
            RaisePropertyChanged(nameof(SpeedPlayBack));
            RaisePropertyChanged(nameof(StartDate));
            RaisePropertyChanged(nameof(EndDate));
            RaisePropertyChanged(nameof(Duration));
            RaisePositionChanged();
        }

        /// <summary>
        /// Frames change often during playback, so only the values that move with the frame are
        /// refreshed.
        /// </summary>
        private void Broadcasting_FrameChanged(object sender, FrameChangedEventArg e)
        {
            RaisePositionChanged();
        }

        /// <summary>
        /// Shared by both handlers so that CurrentDate and Position always change together.
        /// </summary>
        private void RaisePositionChanged()
        {
            RaisePropertyChanged(nameof(CurrentDate));
            RaisePropertyChanged(nameof(Position));
        }

        /// <summary>
        /// Removes exactly the handlers the constructor added. Until then, the broadcast's events
        /// hold references to this view model, which keeps it alive and updating after its view is
        /// gone.
        /// </summary>
        public void Dispose()
        {
            _broadcasting.OpenedSessionEvent -= Broadcasting_Changed;
            _broadcasting.ClosedSessionEvent -= Broadcasting_Changed;
            _broadcasting.PlaySessionEvent -= Broadcasting_Changed;
            _broadcasting.PauseSessionEvent -= Broadcasting_Changed;
            _broadcasting.StopSessionEvent -= Broadcasting_Changed;
            _broadcasting.FrameChangedEvent -= Broadcasting_FrameChanged;
        }
    }
}
