namespace Telecom.Flowmeter.Modules.PathDiagnostics.Enums
{
    /// <summary>
    /// Ordered from coldest to hottest; TemperatureModeModel maps each value to its own register
    /// set.
    /// </summary>
    internal enum TemperatureModeEnum : int
    {
        /// <summary>
        /// Очень низкая температура
        /// </summary>
        VeryLow = 1,

        /// <summary>
        /// Низкая температура
        /// </summary>
        Low = 2,

        /// <summary>
        /// Нормальная температура
        /// </summary>
        Normal = 3,

        /// <summary>
        /// Высокая температура
        /// </summary>
        High = 4,

        /// <summary>
        /// Очень высокая температура
        /// </summary>
        VeryHigh = 5
    }
}
