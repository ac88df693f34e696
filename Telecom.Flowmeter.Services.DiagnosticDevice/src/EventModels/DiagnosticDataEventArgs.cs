/*
 * Event payload for one diagnostic reading: the device's work mode and information status, the
 * device clock, the system time captured with it, and the gap between them in seconds, all set
 * once in the constructor.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Services.DiagnosticDevice.EventModels
{
    public class DiagnosticDataEventArgs : EventArgs
    {
        public OperationModeEnum DeviceWorkMode { get; }
        public DeviceInformationStatus DeviceInformationStatus { get; }
        public DateTime DeviceTime { get; }
        public DateTime SystemTimeSnapshot { get; }
        /// <summary>
        /// Stored as passed in; the constructor neither computes it nor checks it against
        /// DeviceTime and SystemTimeSnapshot, so its sign is whatever the caller used.
        /// </summary>
        public double TimeDifferenceInSeconds { get; }

        public DiagnosticDataEventArgs(OperationModeEnum deviceWorkMode, DeviceInformationStatus deviceInformationStatus, DateTime deviceTime, DateTime systemTimeSnapshot, double timeDifferenceInSeconds)
        {
            this.DeviceWorkMode = deviceWorkMode;
            this.DeviceInformationStatus = deviceInformationStatus;
            this.DeviceTime = deviceTime;
            this.SystemTimeSnapshot = systemTimeSnapshot;
            this.TimeDifferenceInSeconds = timeDifferenceInSeconds;
        }
    }
}
