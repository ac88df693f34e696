using System;

namespace Telecom.Flowmeter.Modules.Analog.DeviceSpecific
{
    /// <summary>
    /// Single instance holding the input limits of the analog module's settings, bound by the
    /// configuration dialogs.
    /// </summary>
    internal sealed class ConstantsRangeValues
    {
        private static readonly Lazy<ConstantsRangeValues> lazy = new Lazy<ConstantsRangeValues>(() => new ConstantsRangeValues());

        public static ConstantsRangeValues Instance => lazy.Value;

        public ushort MinRegisterAddress => 0;
        public ushort MaxRegisterAddress => ushort.MaxValue;
        public ushort MinPollSlavePeriod => 1;
        public ushort MaxPollSlavePeriod => ushort.MaxValue;
        public float MinTestCurrent => 4f;
        public float MaxTestCurrent => 20f;

        private ConstantsRangeValues()
        {
        }
    }
}
