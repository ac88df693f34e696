using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер источников событий.
    /// </summary>
    public interface IManagerEventSources : IManagerBase<EventSourceModel>
    {
    }
}
