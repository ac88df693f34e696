namespace Telecom.Flowmeter.Modules.Pulse.Enums
{
    using System;

    /// <summary>
    /// Device SPS status information.
    /// </summary>
    [Flags]
    internal enum DeviceStatusEnum : ushort
    {
        /// <summary>
        /// 1 - Slave has not responded within the specified number to time-outs.
        /// </summary>
        SlaveNotRespond = 1,

        /// <summary>
        /// 2 - The specified frequency was valid in operation modes, except channel division
        /// (i.e. except to Operation 1)Amplifier 1 and 2 shorted
        /// </summary>
        FrequencyBoundExceeded = 2,

        /// <summary>
        /// 4 - Attempt to set the user access code device was not successful
        /// </summary>
        AuthorizedAccess = 4,
    }
}
