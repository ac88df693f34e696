using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.EventArgs
{
    /// <summary>
    /// Класс для подписки на событие изменения данных
    /// </summary>
    public class ModifiedDataEventArgs : System.EventArgs
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only. Nothing is checked, so null names or
        /// values pass through as given.
        /// </summary>
        private readonly string _PropertyName;
        private readonly DateTime _TimeStamp;
        private readonly object _OldValue;
        private readonly object _NewValue;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="propertyName">Свойство</param>
        /// <param name="timeStamp">Время изменения</param>
        /// <param name="oldValue">Старое значение</param>
        /// <param name="newValue">Новое значение</param>
        public ModifiedDataEventArgs(string propertyName, DateTime timeStamp, object oldValue, object newValue)
        {
            _PropertyName = propertyName;
            // The timestamp comes from the caller, not from the time of construction.
            _TimeStamp = timeStamp;
            _OldValue = oldValue;
            _NewValue = newValue;
        }

        /// <summary>
        /// Имя
        /// </summary>
        public string PropertyName => _PropertyName;

        /// <summary>
        /// Время
        /// </summary>
        public DateTime TimeStamp => _TimeStamp;

        /// <summary>
        /// Старое значение
        /// </summary>
        public object OldValue => _OldValue;

        /// <summary>
        /// Новое значение
        /// </summary>
        public object NewValue => _NewValue;
    }
}
