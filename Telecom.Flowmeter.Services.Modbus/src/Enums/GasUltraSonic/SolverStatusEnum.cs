using System;

namespace Telecom.Flowmeter.Services.Modbus.Enums.GasUltraSonic
{
    /// <summary>
    /// 64-bit status word, one condition per bit. Bits from 32 upward are built with a ulong shift
    /// because a plain int shift would wrap around. For example, 1&lt;&lt;45 = 0x200000000000 is
    /// ParameterChanged. Bit 63 is not defined. The mode bits are 0 to 2, power and battery are 3
    /// to 6, and log, archive overflow, reset and CRC bits are 7 to 27. Bits 28 to 31 are counter
    /// overflows, and 32 to 36 cover mass overflow and counter resets. Bits 37 to 42 are clock and
    /// GPS events, 43 to 51 are firmware, parameter, measurer and checksum states, 52 to 59 mark
    /// rows 1 to 8 switched off, and 60 to 62 are flow quality warnings. Test flags with HasFlag or
    /// a mask, since several flags are usually set at the same time.
    /// </summary>
    [Flags]
    public enum SolverStatusEnum : ulong
    {
        /// <summary>Вычислитель переключен в режим 'ОБСЛУЖИВАНИЕ'</summary>
        ActivatedMaintenanceMode = 0x00000001, 
        /// <summary>'Вычислитель переключен в режим 'ПОВЕРКА'</summary>
        ActivatedCalibrationMode = 0x00000002, 
        /// <summary>Вычислитель переключен в режим 'ЭМУЛЯЦИЯ'</summary>
        ActivatedEmulationMode = 0x00000004, 
        /// <summary>На вычислитель подано напряжение основного источника питания</summary>
        PowerSupplyOn = 0x00000008, 
        /// <summary>Напряжение основного источника питания близко к верхней границе рабочего диапазона</summary>
        PowerSupplyCloseToUpperRange = 0x00000010, 
        /// <summary>Напряжение основного источника питания близко к нижней границе рабочего диапазона</summary>
        PowerSupplyCloseToLowerRange = 0x00000020, 
        /// <summary>Низкий заряд батареи резервного питания</summary>
        BatteryChargeIsLow = 0x00000040, 
        /// <summary>Переполнение журнала событий, более старые события были удалены</summary>
        EventLogOverflow = 0x00000080, 
        /// <summary>Журнала событий сброшен</summary>
        EventLogReset = 0x00000100, 
        /// <summary>Журнал событий содержит поврежденные записи, произошла ошибка при записи журнала или доступ к нему осуществлялся после отключения питания</summary>
        EventLogCrcError = 0x00000200, 
        /// <summary>Было превышено максимальное кол-во записей, допустимых для журнала изменений, начали перезаписываться более старые события</summary>
        ChangeLogOverflow = 0x00000400, 
        /// <summary>Журнала изменений сброшен</summary>
        ChangeLogReset = 0x00000800, 
        /// <summary>Журнал изменений содержит поврежденные записи, произошла ошибка при записи журнала или доступ к нему осуществлялся после отключения питания</summary>
        ChangeLogCrcError = 0x00001000, 
        /// <summary>Архив хранящегося каждую минуту переполнен, часть записей, более старой удалена</summary>
        ArchiveMinuteOverflow = 0x00002000,
        /// <summary>Архив хранящегося каждый час переполнен, часть записей, более старой удалена</summary>
        ArchiveHourOverflow = 0x00004000,
        /// <summary>Архив хранящегося каждые сутки переполнен, часть записей, более старой удалена.</summary>
        ArchiveDayOverflow = 0x00008000,
        /// <summary>Архив хранящегося каждый месяц переполнен, часть записей, более старой удалена.</summary>
        ArchiveMonthOverflow = 0x00010000,
        /// <summary>Архив хранящегося пользовательским образом переполнен, часть записей, более старой удалена.</summary>
        ArchiveCustomOverflow = 0x00020000,
        /// <summary>Архив хранящегося каждую минуту сброшен</summary>
        ArchiveMinuteReset = 0x00040000,
        /// <summary>Архив хранящегося каждый час сброшен</summary>
        ArchiveHourReset = 0x00080000,
        /// <summary>Архив хранящегося каждые сутки сброшен</summary>
        ArchiveDayReset = 0x00100000,
        /// <summary>Архив хранящегося каждый месяц сброшен</summary>
        ArchiveMonthReset = 0x00200000,
        /// <summary>Архив хранящегося пользовательским образом сброшен</summary>
        ArchiveCustomReset = 0x00400000,
        /// <summary>Архив хранящегося каждую минуту содержит поврежденные записи, произошла ошибка при записи журнала или доступ к нему осуществлялся после отключения питания</summary>
        ArchiveMinuteCrcError = 0x00800000,
        /// <summary>Архив хранящегося каждый час содержит поврежденные записи, произошла ошибка при записи журнала или доступ к нему осуществлялся после отключения питания</summary>
        ArchiveHourCrcError = 0x01000000,
        /// <summary>Архив хранящегося каждые сутки содержит поврежденные записи, произошла ошибка при записи журнала или доступ к нему осуществлялся после отключения питания</summary>
        ArchiveDayCrcError = 0x02000000,
        /// <summary>Архив хранящегося каждый месяц содержит поврежденные записи, произошла ошибка при записи журнала или доступ к нему осуществлялся после отключения питания</summary>
        ArchiveMonthCrcError = 0x04000000,
        /// <summary>Архив хранящегося пользовательским образом содержит поврежденные записи, произошла ошибка при записи журнала или доступ к нему осуществлялся после отключения питания</summary>
        ArchiveCustomCrcError = 0x08000000,
        /// <summary>Переполнение положительного объемного счетчика в рабочих условиях</summary>
        OverflowVolumePosCounterInWorkCondition = 0x10000000,
        /// <summary>Переполнение отрицательного объемного счетчика в рабочих условиях</summary>
        OverflowVolumeNegCounterInWorkCondition = 0x20000000,
        /// <summary>Переполнение положительного объемного счетчика в стандартных условиях</summary>
        OverflowVolumePosCounterInStandardCondition = 0x40000000,
        /// <summary>Переполнение отрицательного объемного счетчика в стандартных условиях</summary>
        OverflowVolumeNegCounterInStandardCondition = 0x80000000,
        /// <summary>Переполнение положительного массового счетчика</summary>
        OverflowMassPosCounter = (ulong)0x1 << 32,
        /// <summary>Переполнение отрицательного массового счетчика</summary> 
        OverflowMassNegCounter = (ulong)0x1 << 33,
        /// <summary>Фактический объемный счетчик сброшен</summary> 
        ActualVolumeCounterReset = (ulong)0x1 << 34,
        /// <summary>Объемный счетчик в нормальных условиях сброшен</summary> 
        NormalVolumeCounterReset = (ulong)0x1 << 35,
        /// <summary>Массовый счетчик сброшен</summary>
        MassCounterReset = (ulong)0x1 << 36,
        /// <summary>Внутренние часы перенастроены</summary>
        TimeReconfigured = (ulong)0x1 << 37,
        /// <summary>Внутренние часы скорректированы по данным системы GPS</summary>
        TimeCorrectedByGps = (ulong)0x1 << 38,
        /// <summary>Переход на летнее время</summary>
        SummerTimeChanged = (ulong)0x1 << 39,
        /// <summary>Переход на зимнее время</summary>
        WinterTimeChanged = (ulong)0x1 << 40,
        /// <summary>Измерения под контролем системы GPS временно приостановлены</summary>
        MeasurementDeactivatedByGps = (ulong)0x1 << 41,
        /// <summary>Измерения под контролем системы GPS возобновлены</summary>
        MeasurementActivatedByGps = (ulong)0x1 << 42,
        /// <summary>Загружена новая версия встроенного программного обеспечения</summary>
        FirmwareChanged = (ulong)0x1 << 43,
        /// <summary>Значения параметров восстановлены до заводских установок</summary>
        DefaultParametersLoaded = (ulong)0x1 << 44,
        /// <summary>Параметр изменен</summary>
        ParameterChanged = (ulong)0x1 << 45,
        /// <summary>Все параметры устанавливаются в значения по умолчанию</summary>
        AllParametersSetByDefault = (ulong)0x1 << 46,
        /// <summary>Измеритель не отвечает</summary>
        MeasurerNotAnswer = (ulong)0x1 << 47,
        /// <summary>Ошибка контрольной суммы измерителя</summary>
        MeasurerCrcError = (ulong)0x1 << 48,
        /// <summary>Ошибка контрольной суммы счетчиков</summary>
        CountersCRCError = (ulong)0x1 << 49,
        /// <summary>Ошибка контрольной суммы знака ПО</summary>
        FirmwareCRCError = (ulong)0x1 << 50,
        /// <summary>Ошибка контрольной суммы встроенного ПО</summary>
        DeviceFwCRCError = (ulong)0x1 << 51,
        /// <summary>Ряд 1 выключен</summary>
        Row1IsOff = (ulong)0x1 << 52,
        /// <summary>Ряд 2 выключен</summary>
        Row2IsOff = (ulong)0x1 << 53,
        /// <summary>Ряд 3 выключен</summary>
        Row3IsOff = (ulong)0x1 << 54,
        /// <summary>Ряд 4 выключен</summary>
        Row4IsOff = (ulong)0x1 << 55,
        /// <summary>Ряд 5 выключен</summary>
        Row5IsOff = (ulong)0x1 << 56,
        /// <summary>Ряд 6 выключен</summary>
        Row6IsOff = (ulong)0x1 << 57,
        /// <summary>Ряд 7 выключен</summary>
        Row7IsOff = (ulong)0x1 << 58,
        /// <summary>Ряд 8 выключен</summary>
        Row8IsOff = (ulong)0x1 << 59,
        /// <summary>Профильный фактор или скорость звука в газе вне границ диапазона</summary>
        ProfileFactorWar = (ulong)0x1 << 60,
        /// <summary>Асимметрия больше критической</summary>
        AssimetryFactorWar = (ulong)0x1 << 61,
        /// <summary>Завихренный поток газа, измерения не достоверны</summary>
        SwirlWar = (ulong)0x1 << 62,
    }
}
