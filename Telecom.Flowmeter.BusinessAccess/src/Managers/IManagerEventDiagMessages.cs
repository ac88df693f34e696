/*
 * Adds to the base manager a query filtered by both firmware id and user id.
 */
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    public interface IManagerEventDiagMessages : IManagerBase<EventDiagMessageModel>
    {
        IEnumerable<EventDiagMessageModel> GetAllByFirmWareAndUser(int firmWareId, int userId);
    }
}
