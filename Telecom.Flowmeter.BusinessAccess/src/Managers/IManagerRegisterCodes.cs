using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер кодов регистров.
    /// </summary>
    public interface IManagerRegisterCodes : IManagerBase<RegisterCodeModel>
    {
    }
}
