#region using

using System;

#endregion

namespace Telecom.Flowmeter.Modules.Analog.Enums
{
    /// <summary>
    /// Defines the device status
    /// </summary>
    [Flags]
    internal enum DeviceStatusEnum : ushort
    {
        /// <summary>
        /// Slave not respond to write the value.
        /// </summary>
        SlaveNotRespond = 1 << 0,

        /// <summary>
        /// Indicates current loop inactive.
        /// </summary>
        CurrentLoopInactive = 1 << 1,

        /// <summary>
        /// Indicates authorized access.
        /// </summary>
        AuthorizedAccess = 1 << 2,

        /// <summary>
        /// Indicates the measured current value is lower than current bound.
        /// </summary>
        CurrentLowBoundExceeded = 1 << 3,

        /// <summary>
        /// Indicates the measured current value is higher than current bound.
        /// </summary>
        CurrentHighBoundExceeded = 1 << 4,

        /// <summary>
        /// Indicates the serial port parameters are incorrect.
        /// </summary>
        ParityError = 1 << 5
    }
}
