namespace Telecom.Flowmeter.Design.Enums
{
    /// <summary>
    /// How a device archive or event log is written. The archive reader reports only Storeble or
    /// Cyclic; the device-specific names that the readers and views test are the same two values.
    /// </summary>
    public enum RecordingMode
    {
        /// <summary>Written until full, then stops.</summary>
        Storeble = 0,
        Linear = Storeble,
        UntilFilling = Storeble,
        Queued = Storeble,

        /// <summary>Ring: once full, the oldest record is overwritten.</summary>
        Cyclic = 1,
        Overwrite = Cyclic,
        RingBufferMode = Cyclic
    }
}
