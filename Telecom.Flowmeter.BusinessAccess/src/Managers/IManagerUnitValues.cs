using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер значений единиц измерения.
    /// </summary>
    public interface IManagerUnitValues : IManagerBase<UnitsValueModel>
    {
    }
}
