/*
 * Adds to the base manager a list of layouts filtered by firmware id.
 */
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    public interface IManagerEventStatusLayouts : IManagerBase<EventStatusLayoutModel>
    {
        List<EventStatusLayoutModel> GetByFirmWareId(int firmWareId);
    }
}
