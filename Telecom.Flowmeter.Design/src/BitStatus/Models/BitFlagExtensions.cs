using System.Collections.Generic;
using Telecom.Flowmeter.Design.BitStatus.Enums;

namespace Telecom.Flowmeter.Design.BitStatus.Models
{
    public static class BitFlagExtensions
    {
        /// <summary>
        /// Decodes a status word into the flags: each is marked when its bit is set.
        /// </summary>
        public static void SetBitsByValue(this IEnumerable<BitFlag> flags, ulong status)
        {
            foreach (var flag in flags)
                flag.SetBitByValue(status);
        }

        public static void SetDisplayMode(this IEnumerable<BitFlag> flags, DisplayMode displayMode)
        {
            foreach (var flag in flags)
                flag.DisplayMode = displayMode;
        }
    }
}
