/*
 * Fixed binary layout of one RENTERA100 archive record. Pack = 1 removes all padding, so the
 * record is the plain sum of its field sizes, 242 bytes, and each field's offset is the running
 * sum of the fields before it. The first 80 bytes, ObjVersion through ArchMassNeg, are laid out
 * exactly as in ArchiveObjectUZS.
 */
using System.Runtime.InteropServices;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Запись архива RENTERA100 в том виде, в каком она хранится в LogArchives.Entry: поля подряд,
    /// без выравнивания, в порядке свойств модели архива.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ArchiveObjectRENTERA100
    {
        public int ObjVersion;
        public ulong ArchStatus;
        public uint ArchDate;
        public uint ArchMeasureTime;
        public float ArchTemperature;
        public float ArchPressure;
        public float ArchNormDensity;
        public double ArchVolumeOperatingPos;
        public double ArchVolumeOperatingNeg;
        public double ArchVolumeNormalizedPos;
        public double ArchVolumeNormalizedNeg;
        public double ArchMassPos;
        public double ArchMassNeg;
        public float Arch_CH4;
        public float Arch_C2H6;
        public float Arch_C3H8;
        public float Arch_iC4H10;
        public float Arch_nC4H10;
        public float Arch_iC5H12;
        public float Arch_nC5H12;
        public float Arch_C6H14;
        public float Arch_C7H16;
        public float Arch_C8H18;
        public float Arch_O2;
        public float Arch_N2;
        public float Arch_He;
        public float Arch_H2;
        public float Arch_Ar;
        public float Arch_CO2;
        public float Arch_CO;
        public float Arch_C2H4;
        public float Arch_NH3;
        public float Arch_H2S;
        public float ArchVoG;
        public float ArchVoS;
        /// <summary>
        /// This 2-byte field sits at offset 168, so ArchVoGPath1 starts at 170. Without Pack = 1
        /// the runtime would insert padding here and every later offset would shift.
        /// </summary>
        public ushort ArchPerformance;
        public float ArchVoGPath1;
        public float ArchVoGPath2;
        public float ArchVoSPath1;
        public float ArchVoSPath2;
        public ushort ArchSNRPath1;
        public ushort ArchSNRPath2;
        public ushort ArchAGCPath1;
        public ushort ArchAGCPath2;
        /// <summary>
        /// The six error totals fill the last 48 bytes, offsets 194 to 241.
        /// </summary>
        public double ArchErrorVolumeOperatingPos;
        public double ArchErrorVolumeOperatingNeg;
        public double ArchErrorVolumeNormalizedPos;
        public double ArchErrorVolumeNormalizedNeg;
        public double ArchErrorMassPos;
        public double ArchErrorMassNeg;
    }
}
