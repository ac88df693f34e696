using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер прав пользователей на профили регистров.
    /// </summary>
    public interface IManagerPermissionProfiles : IManagerBase<PermissionProfileModel>
    {
    }
}
