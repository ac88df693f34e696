/*
 * Event payload for one clock comparison: the flowmeter's time and the system time, kept as
 * DateTimeOffset so each keeps its UTC offset, plus a difference in seconds the caller supplies.
 */
using System;

namespace Telecom.Flowmeter.Services.DiagnosticDevice.EventModels
{
    public class TimeSnapshotEventArgs : EventArgs
    {
        public DateTimeOffset FlowMeterTime { get; }
        public DateTimeOffset SystemTime { get; }
        public double TimeDifferenceInSeconds { get; }

        public TimeSnapshotEventArgs(DateTimeOffset flowMeterTime, DateTimeOffset systemTime, double timeDifferenceInSeconds)
        {
            this.FlowMeterTime = flowMeterTime;
            this.SystemTime = systemTime;
            this.TimeDifferenceInSeconds = timeDifferenceInSeconds;
        }
    }
}
