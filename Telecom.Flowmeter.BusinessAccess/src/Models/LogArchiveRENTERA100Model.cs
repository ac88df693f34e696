/*
 * Wraps one archive record read from a device. Identifying data (device, archive type, firmware,
 * memory position, date) is stored on the model, while every measured value lives in the
 * ArchiveObjectRENTERA100 held in Entry and is reached through forwarding Arch* properties. The
 * constructor creates Entry before anything else can touch it. The equality components are the
 * identifying values plus every forwarded reading. Five of the forwarding setters raise change
 * notifications; the rest write into Entry without one.
 */
using System.Collections.Generic;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Archive record whose measured values live in a separate ArchiveObjectRENTERA100; the Arch*
    /// properties below only forward to it, so Entry must never be null.
    /// </summary>
    public class LogArchiveRENTERA100Model : AlgorithmHistoryData.IndexedHistoryEntryValueObject
    {
        /// <summary>
        /// Creates Entry up front so every Arch* getter and setter works on a fresh instance;
        /// without it the first access would throw NullReferenceException.
        /// </summary>
        public LogArchiveRENTERA100Model()
        {
            Entry = new ArchiveObjectRENTERA100();
        }

        /// <summary>
        /// Prints the identifying fields plus ArchStatus and ArchMeasureTime. Those last two are
        /// read through Entry, so ToString also needs Entry to be non-null.
        /// </summary>
        public override string ToString()
        {
            return string.Format("LogArchiveRENTERA100Model, DeviceId: {0}, ArchiveTypeId: {1}, EntryDate: {2}, EntryMemoryIndex: {3}, ArchStatus: {4}, ArchMeasureTime: {5}",
                                 DeviceId, ArchiveTypeId, EntryDate, EntryMemoryIndex, ArchStatus, ArchMeasureTime);
        }

        #region Основные свойства Архивов

        #region Основные полевые свойства
        
        /// <summary>
        /// DeviceId and Device are plain auto-properties with no link between them. Setting one
        /// leaves the other as it was, and neither raises a change notification.
        /// </summary>
        public int DeviceId { get; set; }
        public DeviceModel Device { get; set; }
        
        public int ArchiveTypeId { get; set; }
        public ArchiveTypeModel ArchiveType { get; set; }

        /// <summary>
        /// Kept next to ArchiveTypeId but not yielded for equality, so two records that differ only
        /// in this raw code compare as equal.
        /// </summary>
        public ushort ArchiveTypeRawCode { get; set; }
        
        #region Объект архива

        /// <summary>
        /// A public field rather than a property. Assigning a new object swaps every Arch* value at
        /// once without any change notification, and assigning null makes every Arch* member,
        /// ToString and equality throw.
        /// </summary>
        public ArchiveObjectRENTERA100 Entry;

        #endregion

        /// <summary>
        /// A DateTimeOffset stored on the model itself, apart from the uint ArchDate and
        /// ArchMeasureTime read from Entry; all three are equality components.
        /// </summary>
        public System.DateTimeOffset EntryDate { get; set; }
        #endregion

        #region Полевые свойства

        #region FirmWare
        /// <summary>
        /// FirmWareId, FirmWare and VersionEntry are not yielded for equality, so records that
        /// differ only in these compare as equal.
        /// </summary>
        public int FirmWareId { get; set; }
        public FirmWareModel FirmWare { get; set; }
        #endregion
        #region VersionEntry
        /// <summary>
        /// Stored on the model, unlike ObjVersion, which forwards to Entry; neither is an equality
        /// component.
        /// </summary>
        public int VersionEntry { get; set; }
        #endregion        

        #endregion

        #endregion

        #region Переопределяем метод проверки на равенство

        /// <summary>
        /// Yields the identity values first (DeviceId, ArchiveTypeId, EntryMemoryIndex,
        /// EntryRelativeNum, EntryDate), then every forwarded reading from ArchStatus to
        /// ArchErrorMassNeg. ObjVersion, ArchiveTypeRawCode, FirmWareId and VersionEntry are left
        /// out. Every reading yielded here is read through Entry. A reading newly added to
        /// ArchiveObjectRENTERA100 and given a forwarding property is ignored by equality until it
        /// is also yielded here.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return DeviceId;
            yield return ArchiveTypeId;
            yield return EntryMemoryIndex;
            yield return EntryRelativeNum;
            yield return EntryDate;
            yield return ArchStatus;
            yield return ArchDate;
            yield return ArchMeasureTime;
            yield return ArchTemperature;
            yield return ArchPressure;
            yield return ArchNormDensity;
            yield return ArchVolumeOperatingPos;
            yield return ArchVolumeOperatingNeg;
            yield return ArchVolumeNormalizedPos;
            yield return ArchVolumeNormalizedNeg;
            yield return ArchMassPos;
            yield return ArchMassNeg;
            yield return Arch_CH4;
            yield return Arch_C2H6;
            yield return Arch_C3H8;
            yield return Arch_iC4H10;
            yield return Arch_nC4H10;
            yield return Arch_iC5H12;
            yield return Arch_nC5H12;
            yield return Arch_C6H14;
            yield return Arch_C7H16;
            yield return Arch_C8H18;
            yield return Arch_O2;
            yield return Arch_N2;
            yield return Arch_He;
            yield return Arch_H2;
            yield return Arch_Ar;
            yield return Arch_CO2;
            yield return Arch_CO;
            yield return Arch_C2H4;
            yield return Arch_NH3;
            yield return Arch_H2S;
            yield return ArchVoG;
            yield return ArchVoS;
            yield return ArchPerformance;
            yield return ArchVoGPath1;
            yield return ArchVoGPath2;
            yield return ArchVoSPath1;
            yield return ArchVoSPath2;
            yield return ArchSNRPath1;
            yield return ArchSNRPath2;
            yield return ArchAGCPath1;
            yield return ArchAGCPath2;
            yield return ArchErrorVolumeOperatingPos;
            yield return ArchErrorVolumeOperatingNeg;
            yield return ArchErrorVolumeNormalizedPos;
            yield return ArchErrorVolumeNormalizedNeg;
            yield return ArchErrorMassPos;
            yield return ArchErrorMassNeg;
        }
        #endregion

        #region Основные свойства объекта Entry

        /// <summary>
        /// Like every member below, this forwards straight to Entry with no check on the value.
        /// Only Arch_Ar, Arch_CO2, Arch_CO, Arch_C2H4 and Arch_NH3 raise a change notification when
        /// set.
        /// </summary>
        public int ObjVersion {
            get {
                return Entry.ObjVersion;
            }
            set {
                Entry.ObjVersion = value;
            }
        }
        /// <summary>
        /// A 64-bit raw value passed through unchanged; ToString prints it as well.
        /// </summary>
        public ulong ArchStatus {
            get {
                return Entry.ArchStatus;
            }
            set {
                Entry.ArchStatus = value;
            }
        }
        /// <summary>
        /// ArchDate and ArchMeasureTime are raw uint values from Entry and are not converted to
        /// dates here; EntryDate is a separate DateTimeOffset set on the model.
        /// </summary>
        public uint ArchDate {
            get {
                return Entry.ArchDate;
            }
            set {
                Entry.ArchDate = value;
            }
        }
        public uint ArchMeasureTime {
            get {
                return Entry.ArchMeasureTime;
            }
            set {
                Entry.ArchMeasureTime = value;
            }
        }
        /// <summary>
        /// Temperature, pressure and density are single-precision floats, while the volume and mass
        /// members from ArchVolumeOperatingPos onward are doubles.
        /// </summary>
        public float ArchTemperature {
            get {
                return Entry.ArchTemperature;
            }
            set {
                Entry.ArchTemperature = value;
            }
        }
        public float ArchPressure {
            get {
                return Entry.ArchPressure;
            }
            set {
                Entry.ArchPressure = value;
            }
        }
        public float ArchNormDensity {
            get {
                return Entry.ArchNormDensity;
            }
            set {
                Entry.ArchNormDensity = value;
            }
        }
        /// <summary>
        /// Each volume and mass quantity comes as a Pos member and a Neg member, each kept as its
        /// own double in Entry; nothing here adds or nets them.
        /// </summary>
        public double ArchVolumeOperatingPos {
            get {
                return Entry.ArchVolumeOperatingPos;
            }
            set {
                Entry.ArchVolumeOperatingPos = value;
            }
        }
        public double ArchVolumeOperatingNeg {
            get {
                return Entry.ArchVolumeOperatingNeg;
            }
            set {
                Entry.ArchVolumeOperatingNeg = value;
            }
        }
        public double ArchVolumeNormalizedPos {
            get {
                return Entry.ArchVolumeNormalizedPos;
            }
            set {
                Entry.ArchVolumeNormalizedPos = value;
            }
        }
        public double ArchVolumeNormalizedNeg {
            get {
                return Entry.ArchVolumeNormalizedNeg;
            }
            set {
                Entry.ArchVolumeNormalizedNeg = value;
            }
        }
        public double ArchMassPos {
            get {
                return Entry.ArchMassPos;
            }
            set {
                Entry.ArchMassPos = value;
            }
        }
        public double ArchMassNeg {
            get {
                return Entry.ArchMassNeg;
            }
            set {
                Entry.ArchMassNeg = value;
            }
        }
        /// <summary>
        /// The Arch_ members from Arch_CH4 to Arch_H2S are floats forwarded one to one. Their
        /// setters check no range and no total across the members.
        /// </summary>
        public float Arch_CH4 {
            get {
                return Entry.Arch_CH4;
            }
            set {
                Entry.Arch_CH4 = value;
            }
        }
        public float Arch_C2H6 {
            get {
                return Entry.Arch_C2H6;
            }
            set {
                Entry.Arch_C2H6 = value;
            }
        }
        public float Arch_C3H8 {
            get {
                return Entry.Arch_C3H8;
            }
            set {
                Entry.Arch_C3H8 = value;
            }
        }
        public float Arch_iC4H10 {
            get {
                return Entry.Arch_iC4H10;
            }
            set {
                Entry.Arch_iC4H10 = value;
            }
        }
        public float Arch_nC4H10 {
            get {
                return Entry.Arch_nC4H10;
            }
            set {
                Entry.Arch_nC4H10 = value;
            }
        }
        public float Arch_iC5H12 {
            get {
                return Entry.Arch_iC5H12;
            }
            set {
                Entry.Arch_iC5H12 = value;
            }
        }
        public float Arch_nC5H12 {
            get {
                return Entry.Arch_nC5H12;
            }
            set {
                Entry.Arch_nC5H12 = value;
            }
        }
        public float Arch_C6H14 {
            get {
                return Entry.Arch_C6H14;
            }
            set {
                Entry.Arch_C6H14 = value;
            }
        }
        public float Arch_C7H16 {
            get {
                return Entry.Arch_C7H16;
            }
            set {
                Entry.Arch_C7H16 = value;
            }
        }
        public float Arch_C8H18 {
            get {
                return Entry.Arch_C8H18;
            }
            set {
                Entry.Arch_C8H18 = value;
            }
        }
        public float Arch_O2 {
            get {
                return Entry.Arch_O2;
            }
            set {
                Entry.Arch_O2 = value;
            }
        }
        public float Arch_N2 {
            get {
                return Entry.Arch_N2;
            }
            set {
                Entry.Arch_N2 = value;
            }
        }
        public float Arch_He {
            get {
                return Entry.Arch_He;
            }
            set {
                Entry.Arch_He = value;
            }
        }
        public float Arch_H2 {
            get {
                return Entry.Arch_H2;
            }
            set {
                Entry.Arch_H2 = value;
            }
        }
        /// <summary>
        /// Unlike the members above, this setter raises a change notification after writing to
        /// Entry. It makes no comparison first, so it raises one on every assignment, even one that
        /// leaves the value unchanged.
        /// </summary>
        public float Arch_Ar { 
            get {
                return Entry.Arch_Ar;
            }
            set {
                Entry.Arch_Ar = value;
                RaisePropertyChanged(nameof(Arch_Ar));
            }
        }
        /// <summary>
        /// Raises a notification in the same way as Arch_Ar, after the write to Entry.
        /// </summary>
        public float Arch_CO2 {
            get {
                return Entry.Arch_CO2;
            }
            set {
                Entry.Arch_CO2 = value;
                RaisePropertyChanged(nameof(Arch_CO2));
            }
        }
        public float Arch_CO {
            get {
                return Entry.Arch_CO;
            }
            set
            {
                Entry.Arch_CO = value;
                RaisePropertyChanged(nameof(Arch_CO));
            }
        }
        public float Arch_C2H4 {
            get {
                return Entry.Arch_C2H4;
            }
            set {
                Entry.Arch_C2H4 = value;
                RaisePropertyChanged(nameof(Arch_C2H4));
            }
        }
        public float Arch_NH3 {
            get {
                return Entry.Arch_NH3;
            }
            set {
                Entry.Arch_NH3 = value;
                RaisePropertyChanged(nameof(Arch_NH3));
            }
        }
        /// <summary>
        /// Writes without a notification, as does every member from here to the end.
        /// </summary>
        public float Arch_H2S {
            get {
                return Entry.Arch_H2S;
            }
            set {
                Entry.Arch_H2S = value;
            }
        }
        /// <summary>
        /// ArchVoG and ArchVoS are floats. ArchVoGPath1/2 and ArchVoSPath1/2 below are separate
        /// float members in Entry and are not derived from these two.
        /// </summary>
        public float ArchVoG {
            get {
                return Entry.ArchVoG;
            }
            set {
                Entry.ArchVoG = value;
            }
        }
        public float ArchVoS {
            get {
                return Entry.ArchVoS;
            }
            set {
                Entry.ArchVoS = value;
            }
        }
        /// <summary>
        /// A ushort, like the ArchSNRPath and ArchAGCPath members, so it holds only 0 to 65535.
        /// </summary>
        public ushort ArchPerformance {
            get {
                return Entry.ArchPerformance;
            }
            set {
                Entry.ArchPerformance = value;
            }
        }
        public float ArchVoGPath1 {
            get {
                return Entry.ArchVoGPath1;
            }
            set {
                Entry.ArchVoGPath1 = value;
            }
        }
        public float ArchVoGPath2 {
            get {
                return Entry.ArchVoGPath2;
            }
            set {
                Entry.ArchVoGPath2 = value;
            }
        }
        public float ArchVoSPath1 {
            get {
                return Entry.ArchVoSPath1;
            }
            set {
                Entry.ArchVoSPath1 = value;
            }
        }
        public float ArchVoSPath2 {
            get {
                return Entry.ArchVoSPath2;
            }
            set {
                Entry.ArchVoSPath2 = value;
            }
        }
        /// <summary>
        /// A ushort pair for Path1 and Path2, each stored separately in Entry.
        /// </summary>
        public ushort ArchSNRPath1 {
            get {
                return Entry.ArchSNRPath1;
            }
            set {
                Entry.ArchSNRPath1 = value;
            }
        }
        public ushort ArchSNRPath2 {
            get {
                return Entry.ArchSNRPath2;
            }
            set {
                Entry.ArchSNRPath2 = value;
            }
        }
        public ushort ArchAGCPath1 {
            get {
                return Entry.ArchAGCPath1;
            }
            set {
                Entry.ArchAGCPath1 = value;
            }
        }
        public ushort ArchAGCPath2 {
            get {
                return Entry.ArchAGCPath2;
            }
            set {
                Entry.ArchAGCPath2 = value;
            }
        }
        /// <summary>
        /// One double for each of the six Pos/Neg volume and mass totals above, forwarded with no
        /// link to those totals.
        /// </summary>
        public double ArchErrorVolumeOperatingPos {
            get {
                return Entry.ArchErrorVolumeOperatingPos;
            }
            set {
                Entry.ArchErrorVolumeOperatingPos = value;
            }
        }
        public double ArchErrorVolumeOperatingNeg {
            get {
                return Entry.ArchErrorVolumeOperatingNeg;
            }
            set {
                Entry.ArchErrorVolumeOperatingNeg = value;
            }
        }
        public double ArchErrorVolumeNormalizedPos {
            get {
                return Entry.ArchErrorVolumeNormalizedPos;
            }
            set {
                Entry.ArchErrorVolumeNormalizedPos = value;
            }
        }
        public double ArchErrorVolumeNormalizedNeg {
            get {
                return Entry.ArchErrorVolumeNormalizedNeg;
            }
            set {
                Entry.ArchErrorVolumeNormalizedNeg = value;
            }
        }
        public double ArchErrorMassPos {
            get {
                return Entry.ArchErrorMassPos;
            }
            set {
                Entry.ArchErrorMassPos = value;
            }
        }
        public double ArchErrorMassNeg {
            get {
                return Entry.ArchErrorMassNeg;
            }
            set {
                Entry.ArchErrorMassNeg = value;
            }
        }
        #endregion
    }
}
