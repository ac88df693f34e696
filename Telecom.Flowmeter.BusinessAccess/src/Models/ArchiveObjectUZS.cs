/*
 * Fixed binary layout of one UZS archive record. With Pack = 1 there is no padding, so the record
 * is 158 bytes and each offset is the running sum of the field sizes before it.
 */
using System.Runtime.InteropServices;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Запись архива УЗС в том виде, в каком она хранится в LogArchives.Entry: поля подряд,
    /// без выравнивания, в порядке свойств модели архива.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ArchiveObjectUZS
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
        public float ArchViscosityDyn;
        public float ArchViscosityKin;
        /// <summary>
        /// This 2-byte field sits at offset 88, which puts Arch_w_Ballast at the unaligned offset
        /// 90. Reordering or retyping any field changes every offset after it.
        /// </summary>
        public ushort ArchFittingPosition;
        public float Arch_w_Ballast;
        public float Arch_w_H2O;
        public float Arch_w_MechImpurity;
        public float Arch_w_xCl;
        public float Arch_w_S;
        /// <summary>
        /// The six error totals fill the last 48 bytes, offsets 110 to 157.
        /// </summary>
        public double ArchErrorVolumeOperatingPos;
        public double ArchErrorVolumeOperatingNeg;
        public double ArchErrorVolumeNormalizedPos;
        public double ArchErrorVolumeNormalizedNeg;
        public double ArchErrorMassPos;
        public double ArchErrorMassNeg;
    }
}
