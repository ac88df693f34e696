namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    /// <summary>
    /// Режим представления величины.
    /// </summary>
    public enum UnitsModeEnum
    {
        /// <summary>
        /// Как в устройстве.
        /// </summary>
        AsInDevice = 1,

        /// <summary>
        /// Пользовательские настройки.
        /// </summary>
        CustomSettings
    }
}
