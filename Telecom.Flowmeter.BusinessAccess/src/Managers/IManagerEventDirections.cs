using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер направлений событий.
    /// </summary>
    public interface IManagerEventDirections : IManagerBase<EventDirectionModel>
    {
    }
}
