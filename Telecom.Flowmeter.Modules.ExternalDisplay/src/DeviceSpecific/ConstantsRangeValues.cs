using System;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.DeviceSpecific
{
    /// <summary>
    /// Single instance holding the limits of the external display's configuration.
    /// </summary>
    internal sealed class ConstantsRangeValues
    {
        private static readonly Lazy<ConstantsRangeValues> lazy = new Lazy<ConstantsRangeValues>(() => new ConstantsRangeValues());

        public static ConstantsRangeValues Instance => lazy.Value;

        /// <summary>
        /// The display holds register blocks for screens S1 to S64.
        /// </summary>
        public int MaxScreens => 64;

        private ConstantsRangeValues()
        {
        }
    }
}
