using System.Runtime.InteropServices;

namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure.Structure
{
    /// <summary>
    /// Eight floats in sequence, 32 bytes with 4-byte packing; keep field order unchanged.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct MR_118_Out_Data_struct
    {
        public float Z;            // Compressibility factor
        public float Z_ref;        // Compressibility factor at ref state
        public float K;            // Bulk modulus, Pa
        public float D;            // Density, kg/m3
        public float k;            // Headcapacity ratio
        public float mju;          // Dynamic viscosity
        public float u;            // Speed of sounds
        public float M_mix;        // Macaя молярная масса смеси
    }
}
