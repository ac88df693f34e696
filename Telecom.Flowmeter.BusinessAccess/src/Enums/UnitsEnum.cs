namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    /// <summary>
    /// Физические измерения.
    /// </summary>
    public enum UnitsEnum
    {
        /// <summary>
        /// Длина.
        /// </summary>
        Distance = 1,

        /// <summary>
        /// Объем.
        /// </summary>
        Volume,

        /// <summary>
        /// Площадь.
        /// </summary>
        Area,

        /// <summary>
        /// Масса.
        /// </summary>
        Mass,

        /// <summary>
        /// Сила.
        /// </summary>
        Force,

        /// <summary>
        /// Мощность.
        /// </summary>
        Power,

        /// <summary>
        /// Температура.
        /// </summary>
        Temperature,

        /// <summary>
        /// Давление.
        /// </summary>
        Pressure,

        /// <summary>
        /// Скорость.
        /// </summary>
        Speed,

        /// <summary>
        /// Плотность.
        /// </summary>
        Density,

        /// <summary>
        /// Ускорение.
        /// </summary>
        Acceleration,

        /// <summary>
        /// Угол.
        /// </summary>
        Angle,

        /// <summary>
        /// Время.
        /// </summary>
        Time,

        /// <summary>
        /// Частота.
        /// </summary>
        Frequency,

        /// <summary>
        /// Молярная масса.
        /// </summary>
        MolarMass,

        /// <summary>
        /// Напряжение.
        /// </summary>
        Voltage,

        /// <summary>
        /// Сила тока.
        /// </summary>
        Amperage,

        /// <summary>
        /// Объемный расход.
        /// </summary>
        FlowRateVolume,

        /// <summary>
        /// Массовый расход.
        /// </summary>
        FlowRateMass,

        /// <summary>
        /// Вязкость.
        /// </summary>
        Viscosity,

        /// <summary>
        /// Количество тепла.
        /// </summary>
        HeatQuantity,

        /// <summary>
        /// Перепад давления.
        /// </summary>
        DifferentialPressure
    }
}
