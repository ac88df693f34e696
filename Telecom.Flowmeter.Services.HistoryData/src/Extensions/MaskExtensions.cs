namespace Telecom.Flowmeter.Services.HistoryData.Extensions
{
    /// <summary>
    /// Bit-mask checks on register values read by the history readers.
    /// </summary>
    public static class MaskExtensions
    {
        /// <summary>
        /// True when every bit of the mask is set in the value.
        /// </summary>
        public static bool IsMaskSet(this ushort value, ushort mask)
        {
            return (value & mask) == mask;
        }
    }
}
