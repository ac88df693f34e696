/*
 * Units manager contract: the shared manager members plus a batch Update over several units that
 * returns its outcome as a bool.
 */
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер единиц измерения.
    /// </summary>
    public interface IManagerUnits : IManagerBase<UnitsModel>
    {
        bool Update(IEnumerable<UnitsModel> entities);
    }
}
