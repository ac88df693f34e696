using Telecom.Flowmeter.BusinessAccess.Models;
using System.Collections.Generic;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Manager for communication sessions per device; CloseAllSession acts on all sessions, not on
    /// one device.
    /// </summary>
    public interface IManagerSessions: IManagerBase<SessionModel>
    {
        /// <summary>
        /// Получить все коммуникативные сессии по идентификатору устройства.
        /// </summary>
        /// <param name="deviceId">Идентификатор устройства.</param>
        /// <returns>Колекция коммуникативных сессий.</returns>
        List<SessionModel> GetAll(int deviceId);

        /// <summary>
        /// Закрыть все сессии.
        /// </summary>
        void CloseAllSession();
    }
}
