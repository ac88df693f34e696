using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Manager for the device event log; here the parameter named id is a device identifier, not an
    /// event identifier.
    /// </summary>
    public interface IManagerLogEvents : IManagerBase<LogEventModel>
    {
        /// <summary>
        /// Получить все события по идентификатору устройства.
        /// </summary>
        /// <param name="id">Идентификатор устройства.</param>
        /// <returns>Список событий.</returns>
        List<LogEventModel> GetAllByDeviceId(int id);

        /// <summary>
        /// Получить последнее событие по идентификатору устройства.
        /// </summary>
        /// <param name="id">Идентификатор устройства.</param>
        /// <returns>Событие.</returns>
        LogEventModel GetLastEventByDeviceId(int id);

        /// <summary>
        /// Удалить все события по идентификатору устройства.
        /// </summary>
        /// <param name="id">Идентификатор устройства.</param>
        void DeleteAllByDeviceId(int id);
    }
}
