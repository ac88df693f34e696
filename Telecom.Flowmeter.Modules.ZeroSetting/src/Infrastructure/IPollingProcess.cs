using System;
using System.Threading.Tasks;

using Telecom.Flowmeter.Modules.ZeroSetting.Models;

namespace Telecom.Flowmeter.Modules.ZeroSetting.Infrastructure
{
    /// <summary>
    /// Процесс калибровки.
    /// </summary>
    internal interface IPollingProcess : IDisposable
    {
        /// <summary>
        /// Результат калибровки.
        /// </summary>
        CalibrationResultModel Result { get; }

        /// <summary>
        /// Запрос значения.
        /// </summary>
        /// <param name="monopolyObject">Объект для монопольной работы с ресурсами.</param>
        Task RequestAsync(object monopolyObject);

        /// <summary>
        /// Начать процесс.
        /// Приём данных стартует.
        /// </summary>
        void Begin();

        /// <summary>
        /// Закончить процесс.
        /// Приём данных остановлен.
        /// </summary>
        void End();
    }
}
