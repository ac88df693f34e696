using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер важности событий.
    /// </summary>
    public interface IManagerEventSeverities : IManagerBase<EventSeverityModel>
    {
    }
}
