using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Manager for the details that make up a communication session, fetched by session identifier.
    /// </summary>
    public interface IManagerSessionDetails : IManagerBase<SessionDetailModel>
    {
        /// <summary>
        /// Получить все составляющие коммуникативной сессии по идентификатору сессии.
        /// </summary>
        /// <param name="sessionId">Идентификатор коммуникативной сессии.</param>
        /// <returns>Колекция составляющих коммуникативной сессии.</returns>
        List<SessionDetailModel> GetAllBySessionId(int sessionId);
    }
}
