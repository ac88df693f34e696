using System;

namespace Telecom.Flowmeter.Services.Modbus.Enums.GasUltraSonic
{
    /// <summary>
    /// Command word in which each bit requests one action. Bits can be combined in a single write,
    /// for example 0x0004|0x0008 = 0x000C clears the minute and hour archives. None (0) requests
    /// nothing.
    /// </summary>
    [Flags]
    public enum SysControlEnum: ushort
    {
        /// <summary> Значение по умолчанию </summary>
        None = 0x0000,
        /// <summary>Очистить журнал событий</summary>
        ClearEventLog = 0x0001,
        /// <summary>Очистить журнал изменений</summary>
        ClearRegistersLog = 0x0002,
        /// <summary>Очистить архив хранящегося каждую минуту</summary>
        ClearMinuteArchive = 0x0004,
        /// <summary>Очистить архив хранящегося каждый час</summary>
        ClearHourArchive = 0x0008,
        /// <summary>Очистить архив хранящегося каждые сутки</summary>
        ClearDayArchive = 0x0010,
        /// <summary>Очистить архив хранящегося каждый месяц</summary>
        ClearMonthArchive = 0x0020,
        /// <summary>Очистить архив хранящегося пользовательским образом</summary>
        ClearCustomArchive = 0x0040,
        /// <summary>Сбросить объемный счетчика в рабочих условиях</summary>
        ClearVolumeActualCounters = 0x0080,
        /// <summary>Сбросить объемный счетчик в стандартных условиях</summary>
        ClearVolumeNormalCounters = 0x0100,
        /// <summary>Сбросить массовый счетчик</summary>
        ClearMassFlowRateCounters = 0x0200,
        /// <summary>Установить текущее время в часах RTC</summary>
        SetTime = 0x0400,
        /// <summary>Загрузить образ *.bin из внешней памяти в микросхему FLASH вычислителя</summary>
        FirmWareUpdate = 0x0800,
        /// <summary>Очистить архив с сохранением данных сменного начала для консистентного объема</summary>
        ClearConsistArchive = 0x1000,
        /// <summary>Передать признак ошибки в счетчик</summary>
        TransferCounterError = 0x2000
    }
}
