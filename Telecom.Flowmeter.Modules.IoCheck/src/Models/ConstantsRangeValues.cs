using System;

namespace Telecom.Flowmeter.Modules.IoCheck.Models
{
    /// <summary>
    /// Single instance holding the input limits the port screens show: the test current of an
    /// analog output, the HART sensor addresses of an analog input and the fixed frequency of a
    /// pulse output.
    /// </summary>
    public sealed class ConstantsRangeValues
    {
        private static readonly Lazy<ConstantsRangeValues> lazy = new Lazy<ConstantsRangeValues>(() => new ConstantsRangeValues());

        public static ConstantsRangeValues Instance => lazy.Value;

        private ConstantsRangeValues() { }

        public float MinCurrent4to20mA => 3.8f;

        public float MaxCurrent4to20mA => 21.0f;

        public ushort MinHARTAddress => 0;

        public ushort MaxHARTAddress => 63;

        public float MinFixedFrequency => -10000;

        public float MaxFixedFrequency => 10000;
    }
}
