using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    /// <summary>
    /// Параметры измерения для ультразвук-жидкость.
    /// </summary>
    internal enum LiquidUltraSonic_MeasureParameterEnum : UInt16
    {
        /// <summary>
        /// Measurements use the 600 range and reset timers the 700 range. Per-channel entries sit
        /// in blocks 61x, 62x and 63x for V1, V2 and V3. In each block the volume pair ends in 5
        /// and 6, and the mass pair in 8 and 9.
        /// </summary>
        Undefined = 0,
        VolumeFlowActualCondition = 601,   /// Объемный расход жидкости в рабочих условиях
        FlowRateMass = 602,   /// Расход жидкости массовый
        VelocityOfGas = 603,   /// Скорость потока жидкости
        SpeedOfSound = 604,   /// Скорость звука жидкости
        TotalVolumeOcPos = 605,   /// Объем жидкости в рабочих условиях (+)
        TotalVolumeOcNeg = 606,   /// Объем жидкости в рабочих условиях (-)
        TotalMassFlow = 607,   /// Объем жидкости массовый
        TotalMassFlowPos = 608,   /// Общий объем жидкости массовый (+)
        TotalMassFlowNeg = 609,   /// Общий объем жидкости массовый (-)
        TermalEnergyVolumeInstant = 610,   /// Мгновенное значение тепловой энергии на основании объемного потока
        TemperatureMedium = 611,   /// Температура жидкости
        MassFlowCounter = 612,   /// Счетчик общего объема жидкости массового
        TermalEnergyCounter = 613,   /// Счетчик общей тепловой энергии
        /// <summary>
        /// Member order here does not follow the codes, so lookups must go by value, not by
        /// position.
        /// </summary>
        MassFlowPosV1 = 618,   /// Массовый расход V1 (+)
        MassFlowNegV1 = 619,   /// Массовый расход V1 (-)
        MassFlowPosV2 = 628,   /// Массовый расход V2 (+)
        MassFlowNegV2 = 629,   /// Массовый расход V2 (-)
        MassFlowPosV3 = 638,   /// Массовый расход V3 (+)
        MassFlowNegV3 = 639,   /// Массовый расход V3 (-)
        VolumeFlowPosV1 = 615,   /// Объемный расход V1 (+)
        VolumeFlowNegV1 = 616,   /// Объемный расход V1 (-)
        VolumeFlowPosV2 = 625,   /// Объемный расход V2 (+)
        VolumeFlowNegV2 = 626,   /// Объемный расход V2 (-)
        VolumeFlowPosV3 = 635,   /// Объемный расход V3 (+)
        VolumeFlowNegV3 = 636,   /// Объемный расход V3 (-)
        /// <summary>
        /// There is one reset timer per channel, at 701 to 703, outside the measurement block.
        /// </summary>
        TimeBeforeCounterResetV1 = 701,   /// Время до сброса счетчика в V1 (только при получении измерений с интервалом)
        TimeBeforeCounterResetV2 = 702,   /// Время до сброса счетчика в V2
        TimeBeforeCounterResetV3 = 703,   /// Время до сброса счетчика в V3
    }
}
