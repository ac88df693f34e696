using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.AlgorithmHistoryData;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Модель архива УЗС
    /// </summary>
    public class LogArchiveUZSModel : IndexedHistoryEntryValueObject
    {
        /// <summary>
        /// Запись архива
        /// </summary>
        public ArchiveObjectUZS Entry;

        /// <summary>
        /// Ид прибора
        /// </summary>
        public int DeviceId { get; set; }

        /// <summary>
        /// Прибор
        /// </summary>
        public DeviceModel Device { get; set; }

        /// <summary>
        /// Ид типа записи журнала
        /// </summary>
        public int ArchiveTypeId { get; set; }

        /// <summary>
        /// Тип записи журнала
        /// </summary>
        public ArchiveTypeModel ArchiveType { get; set; }

        /// <summary>
        /// Код типа записи журнала в приборе
        /// </summary>
        public ushort ArchiveTypeRawCode { get; set; }

        /// <summary>
        /// Дата записи
        /// </summary>
        public DateTimeOffset EntryDate { get; set; }

        /// <summary>
        /// Ид прошивки
        /// </summary>
        public int FirmWareId { get; set; }

        /// <summary>
        /// Прошивка
        /// </summary>
        public FirmWareModel FirmWare { get; set; }

        /// <summary>
        /// Статус версии карты регистров
        /// </summary>
        public int VersionEntry { get; set; }

        /// <summary>
        /// Версия объекта записи
        /// </summary>
        public int ObjVersion
        {
            // These pass-through properties read and write Entry directly. They throw
            // NullReferenceException if the public Entry field is set to null.
            get { return Entry.ObjVersion; }
            set { Entry.ObjVersion = value; }
        }

        /// <summary>
        /// Статус
        /// </summary>
        public ulong ArchStatus
        {
            // Status is a 64-bit value, unlike the 32-bit date and time fields.
            get { return Entry.ArchStatus; }
            set { Entry.ArchStatus = value; }
        }

        /// <summary>
        /// Дата в приборе в момент создания записи журнала (в перерасчете на UTC)
        /// </summary>
        public uint ArchDate
        {
            get { return Entry.ArchDate; }
            set { Entry.ArchDate = value; }
        }

        /// <summary>
        /// Время перехода часов на летнее/зимнее время в приборе (в перерасчете на UTC)
        /// </summary>
        public uint ArchMeasureTime
        {
            get { return Entry.ArchMeasureTime; }
            set { Entry.ArchMeasureTime = value; }
        }

        /// <summary>
        /// Температура жидкости
        /// </summary>
        public float ArchTemperature
        {
            get { return Entry.ArchTemperature; }
            set { Entry.ArchTemperature = value; }
        }

        /// <summary>
        /// Избыточное давление
        /// </summary>
        public float ArchPressure
        {
            get { return Entry.ArchPressure; }
            set { Entry.ArchPressure = value; }
        }

        /// <summary>
        /// Плотность в нормальных условиях
        /// </summary>
        public float ArchNormDensity
        {
            get { return Entry.ArchNormDensity; }
            set { Entry.ArchNormDensity = value; }
        }

        /// <summary>
        /// Объем жидкости в рабочих условиях. Положительное направление
        /// </summary>
        public double ArchVolumeOperatingPos
        {
            get { return Entry.ArchVolumeOperatingPos; }
            set { Entry.ArchVolumeOperatingPos = value; }
        }

        /// <summary>
        /// Объем жидкости в рабочих условиях. Отрицательное направление
        /// </summary>
        public double ArchVolumeOperatingNeg
        {
            get { return Entry.ArchVolumeOperatingNeg; }
            set { Entry.ArchVolumeOperatingNeg = value; }
        }

        /// <summary>
        /// Приведенный объем жидкости в нормальных условиях. Положительное направление
        /// </summary>
        public double ArchVolumeNormalizedPos
        {
            get { return Entry.ArchVolumeNormalizedPos; }
            set { Entry.ArchVolumeNormalizedPos = value; }
        }

        /// <summary>
        /// Приведенный объем жидкости в нормальных условиях. Отрицательное направление
        /// </summary>
        public double ArchVolumeNormalizedNeg
        {
            get { return Entry.ArchVolumeNormalizedNeg; }
            set { Entry.ArchVolumeNormalizedNeg = value; }
        }

        /// <summary>
        /// Масса жидкости, проходящей в положительном направлении
        /// </summary>
        public double ArchMassPos
        {
            get { return Entry.ArchMassPos; }
            set { Entry.ArchMassPos = value; }
        }

        /// <summary>
        /// Масса жидкости, проходящей в отрицательном направлении
        /// </summary>
        public double ArchMassNeg
        {
            get { return Entry.ArchMassNeg; }
            set { Entry.ArchMassNeg = value; }
        }

        /// <summary>
        /// Динамическая вязкость жидкости
        /// </summary>
        public float ArchViscosityDyn
        {
            get { return Entry.ArchViscosityDyn; }
            set { Entry.ArchViscosityDyn = value; }
        }

        /// <summary>
        /// Кинематическая вязкость жидкости
        /// </summary>
        public float ArchViscosityKin
        {
            get { return Entry.ArchViscosityKin; }
            set { Entry.ArchViscosityKin = value; }
        }

        /// <summary>
        /// Положение в коленцах
        /// </summary>
        public ushort ArchFittingPosition
        {
            get { return Entry.ArchFittingPosition; }
            set { Entry.ArchFittingPosition = value; }
        }

        /// <summary>
        /// Содержание балласта
        /// </summary>
        public float Arch_w_Ballast
        {
            get { return Entry.Arch_w_Ballast; }
            set { Entry.Arch_w_Ballast = value; }
        }

        /// <summary>
        /// Содержание пластовой воды
        /// </summary>
        public float Arch_w_H2O
        {
            get { return Entry.Arch_w_H2O; }
            set { Entry.Arch_w_H2O = value; }
        }

        /// <summary>
        /// Содержание механических примесей
        /// </summary>
        public float Arch_w_MechImpurity
        {
            get { return Entry.Arch_w_MechImpurity; }
            set { Entry.Arch_w_MechImpurity = value; }
        }

        /// <summary>
        /// Содержание хлористых солей в пересчете на NaCl
        /// </summary>
        public float Arch_w_xCl
        {
            get { return Entry.Arch_w_xCl; }
            set { Entry.Arch_w_xCl = value; }
        }

        /// <summary>
        /// Содержание серы в пересчете на компонент
        /// </summary>
        public float Arch_w_S
        {
            get { return Entry.Arch_w_S; }
            set { Entry.Arch_w_S = value; }
        }

        /// <summary>
        /// Ошибка измерения объема жидкости в рабочих условиях. Положительное направление
        /// </summary>
        public double ArchErrorVolumeOperatingPos
        {
            get { return Entry.ArchErrorVolumeOperatingPos; }
            set { Entry.ArchErrorVolumeOperatingPos = value; }
        }

        /// <summary>
        /// Ошибка измерения объема жидкости в рабочих условиях. Отрицательное направление
        /// </summary>
        public double ArchErrorVolumeOperatingNeg
        {
            get { return Entry.ArchErrorVolumeOperatingNeg; }
            set { Entry.ArchErrorVolumeOperatingNeg = value; }
        }

        /// <summary>
        /// Ошибка измерения приведенного объема жидкости в нормальных условиях. Положительное направление
        /// </summary>
        public double ArchErrorVolumeNormalizedPos
        {
            get { return Entry.ArchErrorVolumeNormalizedPos; }
            set { Entry.ArchErrorVolumeNormalizedPos = value; }
        }

        /// <summary>
        /// Ошибка измерения приведенного объема жидкости в нормальных условиях. Отрицательное направление
        /// </summary>
        public double ArchErrorVolumeNormalizedNeg
        {
            get { return Entry.ArchErrorVolumeNormalizedNeg; }
            set { Entry.ArchErrorVolumeNormalizedNeg = value; }
        }

        /// <summary>
        /// Ошибка измерения массы жидкости. Положительное направление
        /// </summary>
        public double ArchErrorMassPos
        {
            get { return Entry.ArchErrorMassPos; }
            set { Entry.ArchErrorMassPos = value; }
        }

        /// <summary>
        /// Ошибка измерения массы жидкости. Отрицательное направление
        /// </summary>
        public double ArchErrorMassNeg
        {
            get { return Entry.ArchErrorMassNeg; }
            set { Entry.ArchErrorMassNeg = value; }
        }

        public LogArchiveUZSModel()
        {
            // Entry must exist before any pass-through property is used, so every new instance
            // starts with a fresh record.
            Entry = new ArchiveObjectUZS();
        }

        public override string ToString()
        {
            // EntryMemoryIndex comes from the base class. The text shows only identity and status
            // fields, not measured values.
            return string.Format("LogArchiveUZSModel, DeviceId: {0}, ArchiveTypeId: {1}, EntryDate: {2}, EntryMemoryIndex: {3}, ArchStatus: {4}, ArchMeasureTime: {5}", DeviceId, ArchiveTypeId, EntryDate, EntryMemoryIndex, ArchStatus, ArchMeasureTime);
        }

        /// <summary>
        /// Identity is device, archive type, memory slot, relative number and date, followed by
        /// every measured value. ObjVersion, VersionEntry, ArchiveTypeRawCode, FirmWareId and the
        /// related models are left out, so records differing only in these compare equal.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return DeviceId;
            yield return ArchiveTypeId;
            yield return EntryMemoryIndex;
            yield return EntryRelativeNum;
            yield return EntryDate;

            // These values are read live from Entry. Changing a record after it is stored in a
            // hash-based collection changes its equality components.
            yield return ArchStatus;
            yield return ArchDate;
            yield return ArchMeasureTime;
            yield return ArchTemperature;
            yield return ArchPressure;
            yield return ArchNormDensity;
            // Positive and negative directions are kept as separate values, and both take part in
            // equality.
            yield return ArchVolumeOperatingPos;
            yield return ArchVolumeOperatingNeg;
            yield return ArchVolumeNormalizedPos;
            yield return ArchVolumeNormalizedNeg;
            yield return ArchMassPos;
            yield return ArchMassNeg;
            yield return ArchViscosityDyn;
            yield return ArchViscosityKin;
            yield return ArchFittingPosition;
            yield return Arch_w_Ballast;
            yield return Arch_w_H2O;
            yield return Arch_w_MechImpurity;
            yield return Arch_w_xCl;
            yield return Arch_w_S;
            // The measurement errors count as well, so two records differing only in an error
            // value are distinct.
            yield return ArchErrorVolumeOperatingPos;
            yield return ArchErrorVolumeOperatingNeg;
            yield return ArchErrorVolumeNormalizedPos;
            yield return ArchErrorVolumeNormalizedNeg;
            yield return ArchErrorMassPos;
            yield return ArchErrorMassNeg;
        }
    }
}
