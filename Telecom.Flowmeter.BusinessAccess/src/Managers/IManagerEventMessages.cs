/*
 * Adds to the base manager a list query filtered by firmware id.
 */
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    public interface IManagerEventMessages : IManagerBase<EventMessageModel>
    {
        List<EventMessageModel> GetAllByFirmWareId(int firmWareId);
    }
}
