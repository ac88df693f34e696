using System.Collections.Generic;

namespace Telecom.Flowmeter.Common.Const
{
    /// <summary>
    /// Constants of the gas solver screens.
    /// </summary>
    public static class SolverConst
    {
        /// <summary>
        /// Names of the volume calculation methods, by method number: bit i of the device's method
        /// licence word and the value of its method register both mean GOST[i]. Numbers 12 to 14
        /// are reserved and never listed. The names follow the methods the solver screens handle
        /// (see their gas composition tables).
        /// </summary>
        public static readonly IReadOnlyList<string> GOST = new List<string>
        {
            "None",
            "NX19 mod",
            "GERG-91 mod",
            "AGA8-92DC",
            "AGA NX19",
            "AGA NX19 mod",
            "SGERG-88",
            "GERG-8",
            "Hydrogen (H2, CO2)",
            "GOST (CO2)",
            "ISO (CO2)",
            "ISO 12213",
            "Reserved 12",
            "Reserved 13",
            "Reserved 14"
        };
    }
}
