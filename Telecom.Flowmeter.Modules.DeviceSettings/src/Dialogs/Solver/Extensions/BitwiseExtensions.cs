namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Extensions
{
    /// <summary>
    /// Bit helpers for the 32-bit method mask read from the meter. Positions are 0-based from the
    /// least significant bit. C# masks a uint shift count to its low 5 bits, so position 32 acts
    /// like position 0.
    /// </summary>
    public static partial class BitwiseExtensions
    {
        /// <summary>
        /// Set bit value of unsigned number
        /// </summary>
        /// <param name="number"></param>
        /// <param name="position"></param>
        public static uint SetBit(this uint number, int position)
        {
            // The shift stays within uint, so unchecked changes nothing here. OR makes the call
            // idempotent: setting a bit that is already set returns the same number.
            unchecked
            {
                number |= ((uint)1 << position);
            }
            return number;
        }

        /// <summary>
        /// Unset bit value of unsigned number
        /// </summary>
        /// <param name="number"></param>
        /// <param name="position"></param>
        public static uint UnsetBit(this uint number, int position)
        {
            // XOR would flip a clear bit on, so it runs only when the bit is set. Example:
            // UnsetBit(0b1010, 1) gives 0b1000, and UnsetBit(0b1000, 1) returns 0b1000 unchanged.
            if (number.IsBitSet(position))
            {
                unchecked
                {
                    number ^= ((uint)1 << position);
                }
            }
            return number;
        }

        /// <summary>
        /// Return bit value of unsigned number
        /// </summary>
        /// <param name="number"></param>
        /// <param name="position"></param>
        public static bool IsBitSet(this uint number, int position)
        {
            // Shift the wanted bit down to position 0 and mask it. Example: for 0x80000000 and
            // position 31, the result is true.
            return ((number >> position) & 1) != 0;
        }
    }
}
