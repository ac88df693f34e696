using System;

namespace Telecom.Flowmeter.Modules.Pulse.Models
{
    /// <summary>
    /// Single instance holding the input limits of the pulse module's settings, bound by the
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
        public ushort MinFrequency => 0;
        public ushort MaxFrequency => 10000;
        public uint MinImpulseFactor => 1;
        public uint MaxImpulseFactor => uint.MaxValue;

        private ConstantsRangeValues()
        {
        }
    }
}
