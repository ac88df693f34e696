namespace Telecom.Flowmeter.Design.BitStatus.Models
{
    /// <summary>
    /// A named list of status bits in which every bit is shown.
    /// </summary>
    public class BitGroup
    {
        public string GroupName { get; set; }
    }

    /// <summary>
    /// A group that shows only the bits that are set.
    /// </summary>
    public class OnlyDetectedBitGroup : BitGroup
    {
    }
}
