using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер прав пользователей на регистры.
    /// </summary>
    public interface IManagerPermissions : IManagerBase<PermissionModel>
    {
    }
}
