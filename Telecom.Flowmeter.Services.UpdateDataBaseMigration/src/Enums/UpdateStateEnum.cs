namespace Telecom.Flowmeter.Services.UpdateDataBaseMigration.Enums
{
    /// <summary>
    /// Состояния обновления базы данных
    /// </summary>
    public enum UpdateStateEnum
    {
        /// <summary>
        /// Обновление не найдено
        /// </summary>
        NoUpdate,

        /// <summary>
        /// Обновление загружено, применяется после перезапуска приложения
        /// </summary>
        UpdateCreated,

        /// <summary>
        /// База данных обновлена
        /// </summary>
        UpdateDateBase,

        /// <summary>
        /// Ошибка при обновлении
        /// </summary>
        Error
    }
}
