using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер групп диагностики событий.
    /// </summary>
    public interface IManagerEventDiagGroups : IManagerBase<EventDiagGroupModel>
    {
    }
}
