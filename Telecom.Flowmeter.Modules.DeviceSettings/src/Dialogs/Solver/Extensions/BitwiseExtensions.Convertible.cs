/*
 * Tests one bit of a convertible value by widening it to long and masking it with a shifted 1.
 */
using System;
using System.Globalization;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Solver.Extensions
{
	public static partial class BitwiseExtensions
	{
		#region Methods

		public static bool IsBitSet<T>(this T t, int pos) where T : struct, IConvertible
		{
			// Example: t = 5 (binary 101), pos = 2 gives mask 4. 5 & 4 = 4, so the result is true.
			return (t.ToInt64(CultureInfo.CurrentCulture) & (1 << pos)) != 0;
		}

		#endregion
	}
}
